namespace TechTalk.SpecRun.Framework
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// Represents errors that occur during the execution of SpecRun.
	/// </summary>
	[Serializable]
	public class SpecRunException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:SpecRunException"/> class.
		/// </summary>
		public SpecRunException() : base()
		{}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:SpecRunException"/> class with a specified error message.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public SpecRunException(string message) : base(message)
		{}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:SpecRunException"/> class with a specified error message format and arguments.
		/// </summary>
		/// <param name="messageFormat">The message format that describes the error.</param>
		/// <param name="arguments">The arguments of the error message.</param>
		/// <remarks>A mismatched placeholder throws FormatException here; a lone Exception argument binds to
		/// the (message, inner) overload instead.</remarks>
		public SpecRunException(string messageFormat, params object[] arguments)
			: base(string.Format(messageFormat, arguments))
		{}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:SpecRunException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
		public SpecRunException(string message, Exception inner)
			: base(message, inner)
		{}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:SpecRunException"/> class with serialized data.
		/// </summary>
		/// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.</param>
		/// <remarks>Required so [Serializable] instances can be deserialized.</remarks>
		protected SpecRunException(
		  SerializationInfo info,
		  StreamingContext context)
			: base(info, context)
		{ }
	}
}
