namespace TechTalk.SpecRun.Framework.Logging
{
	using System;
	using TechTalk.SpecRun.Framework;

	/// <summary>
	/// Defines the interface of custom SpecRun test logger objects.
	/// Loggers must release their resources on Dispose at the end of a test run.
	/// </summary>
	public interface ITestLogger : IDisposable
	{
		/// <summary>
		/// Logs the given message.
		/// Accepts plain text messages.
		/// </summary>
		/// <param name="message">
		/// The message to log.
		/// </param>
		void Log(string message);
	}
}
