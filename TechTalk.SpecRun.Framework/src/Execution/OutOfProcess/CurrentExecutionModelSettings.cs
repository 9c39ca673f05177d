using System;
using TechTalk.SpecRun.Framework.Configuration;

namespace TechTalk.SpecRun.Framework.Execution.OutOfProcess
{
    /// <summary>
    /// The execution model of an executor program: out of process, on the platform it runs on.
    /// </summary>
    public class CurrentExecutionModelSettings : ICurrentExecutionModelSettings
    {
        public ExecutionModelSettings GetCurrent()
        {
            return new ExecutionModelSettings
            {
                Model = TestExecutionModel.OutProc,
                Platform = Environment.Is64BitProcess ? Platform.x64 : Platform.x86
            };
        }
    }
}
