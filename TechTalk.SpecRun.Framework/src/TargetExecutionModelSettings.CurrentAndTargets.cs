using System;
using Newtonsoft.Json;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Remoting;
using TechTalk.SpecRun.Framework.TaskExecutors;

namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// Contains information about target execution model.
    /// </summary>
    [JsonConverter(typeof(TargetExecutionModelSettingsConverter))]
    public partial class TargetExecutionModelSettings : ICurrentExecutionModelSettings
    {
        /// <summary>
        /// Current target execution environment.
        /// </summary>
        public ExecutionModelSettings Current { get; set; }

        /// <summary>
        /// Target for 2-runtime execution model.
        /// </summary>
        public TargetConfiguration Target_OutProc { get; set; }

        /// <summary>
        /// Target for 3-runtime execution model.
        /// </summary>
        public TargetConfiguration Target_Remote { get; set; }

        /// <summary>
        /// Nunit-Console is deprecated, it is supported only for obsolete targets and can no longer be configured.
        /// 
        /// New execution model which uses <see cref="IRemoteAssemblyExecutorFactory"/> and <see cref="IOutOfProcessTestAssemblyExecutor"/>
        /// that communicates with <see cref="ITaskExecutor"/>.
        /// </summary>
        public ExecutionModelSettings GetCurrent()
        {
            // Only OutProc and Remote are handled; any other model throws. OutProc copies only the
            // target, while Remote also carries the runtime, platform, apartment and engine
            // settings.
            switch (Current.ExecutionModel)
            {
                case TestExecutionModel.OutProc:
                    return new ExecutionModelSettings
                    {
                        Target = Target_OutProc
                    };
                case TestExecutionModel.Remote:
                    return new ExecutionModelSettings
                    {
                        Target = Target_Remote,
                        ClrVersion = Current.ClrVersion,
                        FrameworkVersion = Current.FrameworkVersion,
                        Platform = Current.Platform,
                        ApartmentState = Current.ApartmentState,
                        TestExecutionEngine = Current.TestExecutionEngine
                    };
            }
            throw new ArgumentException("This shouldn't happen - execution model is " + Current.ExecutionModel);
        }

        /// <summary>
        /// True only when both targets are present.
        /// </summary>
        public bool TargetsAreSet()
        {
            return Target_OutProc != null && Target_Remote != null;
        }
    }
}
