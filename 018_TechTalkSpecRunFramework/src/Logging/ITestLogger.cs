namespace TechTalk.SpecRun.Framework.Logging
{
	using System;
	using TechTalk.SpecRun.Framework;

	/// <summary>
	/// Defines the interface of custom SpecRun test logger objects.
	/// </summary>
	public interface ITestLogger : IDisposable
	{
		/// <summary>
		/// Logs the given message.
		/// </summary>
		/// <param name="message">
		/// The message to log.
		/// </param>
		void Log(string message);
	}
}
