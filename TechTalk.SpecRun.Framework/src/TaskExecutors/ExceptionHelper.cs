/*
 * Calls the non-public InternalPreserveStackTrace through reflection, so a later throw keeps the
 * exception's original stack trace.
 */
using System;
using System.Reflection;

namespace TechTalk.SpecRun.Framework.TaskExecutors
{
    internal static class ExceptionHelper
    {
        public static Exception PreserveStackTrace(this Exception ex, string methodInfo = null)
        {
            typeof(Exception)
                .GetMethod("InternalPreserveStackTrace", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(ex, new object[0]);
            // Returns the same instance, which allows `throw e.PreserveStackTrace()`.
            return ex;
        }
    }
}
