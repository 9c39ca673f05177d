/*
 * Builds names of the form "SpecRun.Executor.<processId>", optionally followed by "." and a
 * suffix; the overloads that take no process id use the current process's id, so those names
 * differ from one process to the next.
 */
using System.Diagnostics;

namespace TechTalk.SpecRun.Framework
{
	public class PipeNameGenerator
	{
		public static string Get()
		{
			return Get(Process.GetCurrentProcess().Id);
		}

		public static string Get(string postfix)
		{
			return Get() + "." + postfix;
		}

		public static string Get(int processId, string postfix)
		{
			return Get(processId) + "." + postfix;
		}

		public static string Get(int processId)
		{
			// Every overload ends here; for example, id 1234 gives "SpecRun.Executor.1234", and
			// Get(1234, "Logger") gives "SpecRun.Executor.1234.Logger".
			return string.Format("SpecRun.Executor.{0}", processId);
		}

		public string GetCallbackPipename()
		{
			return Get("Callback");
		}

		public string GetLoggerPipename(int processId)
		{
			return Get(processId, "Logger");
		}

		public string GetLoggerPipename()
		{
			return Get("Logger");
		}

		public string GetCallbackPipename(int processId)
		{
			return Get(processId, "Callback");
		}
	}
}
