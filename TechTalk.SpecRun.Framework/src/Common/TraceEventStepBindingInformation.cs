using System;

namespace TechTalk.SpecRun.Common
{
    /// <summary>
    /// The step binding that a trace event ran, as the test assembly reports it.
    /// </summary>
    [Serializable]
    public class TraceEventStepBindingInformation
    {
    }
}
