using SpecFlow.Plus.Runner.Reporting.Executors;
using SpecFlow.Plus.Runner.Reporting.ProgramParameters;
using TechTalk.SpecRun.Framework;

namespace SpecFlow.Plus.Runner.Reporting.ProgramFacades
{
    public class ProgramFacade : IProgramFacade
    {
        private readonly IExecutor<GenerateParameters> _generateExecutor;

        public ProgramFacade(IExecutor<GenerateParameters> generateExecutor)
        {
            _generateExecutor = generateExecutor;
        }

        /// <summary>
        /// With --debug this blocks until a debugger attaches, so breakpoints in the executor are
        /// hit from the first line. The executor's return value is the exit code.
        /// </summary>
        public int Generate(GenerateParameters parameters)
        {
            if (parameters.IsDebug)
            {
                DebuggerUtils.WaitForDebuggerToAttach();
            }

            return _generateExecutor.Execute(parameters);
        }
    }
}
