using System;
using BoDi;
using SpecFlow.Plus.Shared.Services.Activation;
using TechTalk.SpecRun.Framework.Configuration;
using TechTalk.SpecRun.Framework.Results;

namespace TechTalk.SpecRun.Framework.Execution
{
    /// <summary>
    /// Runs a test profile. Before any test runs, the activation (or a valid legacy licence) is
    /// checked; without one the result is written and the run stops with ActivationException.
    /// </summary>
    public class ExecutionEngine : IExecutionEngine
    {
        private readonly IActivationService _activationService;
        private readonly IActivationValidationResultOutput _activationValidationResultOutput;

        public ExecutionEngine(IActivationService activationService, IActivationValidationResultOutput activationValidationResultOutput)
        {
            _activationService = activationService;
            _activationValidationResultOutput = activationValidationResultOutput;
        }

        public TestRunResult ExecuteTestSuite(TestProfile testProfile, TestRunExecutionConfiguration executionConfiguration, IObjectContainer parentObjectContainer)
        {
            var validationResult = _activationService.Validate();
            _activationValidationResultOutput.Write(validationResult);
            if (!validationResult.Success && validationResult.Type != ActivationValidationResultType.Activated)
            {
                throw new ActivationException();
            }

            throw new NotImplementedException("The run past the licence gate is joined by the execution engine issue (issue 7).");
        }

        public void TraceSummary(TestRunResult testRunResult, TestRunExecutionConfiguration executionConfiguration)
        {
            throw new NotImplementedException("The run summary is joined by the execution engine issue (issue 7).");
        }
    }
}
