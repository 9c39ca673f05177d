using System;
using System.Collections.Generic;
using System.Linq;
using TechTalk.SpecRun.Framework.Configuration;

namespace TechTalk.SpecRun.Framework.DeploymentSteps
{
    /// <summary>
    /// Makes the step that carries out each configured deployment step, applies them in order and
    /// restores them in reverse order.
    /// </summary>
    public class DeploymentTransformationStepFactory
    {
        /// <summary>
        /// Any configuration type not listed here throws SpecRunConfigurationException. A null
        /// configuration matches no type pattern, so it throws too.
        /// </summary>
        public IDeploymentTransformationStep Create(DeploymentTransformationStepConfiguration configuration)
        {
            switch (configuration)
            {
                case CopyFileStepConfiguration copyFile:
                    return new CopyFileStep(copyFile);
                case CopyFolderStepConfiguration copyFolder:
                    return new CopyFolderStep(copyFolder);
                case DeleteFolderStepConfiguration deleteFolder:
                    return new DeleteFolderStep(deleteFolder);
                case EnvironmentVariableStepConfiguration environmentVariable:
                    return new EnvironmentVariableStep(environmentVariable);
                case RelocateStepConfiguration relocate:
                    return new RelocateStep(relocate);
                case RelocateConfigurationFileStepConfiguration relocateConfigurationFile:
                    return new RelocateConfigurationFileStep(relocateConfigurationFile);
                case ConfigFileTransformationStepConfiguration configFileTransformation:
                    return new ConfigFileTransformationStep(configFileTransformation);
                case CustomDeploymentStepConfiguration custom:
                    return CustomDeploymentStep.Create(custom);
                case IISExpressStepConfiguration iisExpress:
                    return new IISExpressStep(iisExpress);
                default:
                    throw new SpecRunConfigurationException("The deployment step '{0}' is not supported.", configuration);
            }
        }

        /// <summary>
        /// Applies the steps in order; the returned steps are those to restore, last applied first.
        /// A step that fails to apply restores the ones before it and rethrows.
        /// </summary>
        public List<IDeploymentTransformationStep> Apply(IEnumerable<DeploymentTransformationSteps> stepLists, IDeploymentContext deploymentContext)
        {
            var applied = new List<IDeploymentTransformationStep>();
            try
            {
                // Null step lists are skipped. The steps of all lists form one sequence in the
                // given order.
                foreach (var configuration in stepLists.Where(list => list != null).SelectMany(list => list.Steps))
                {
                    var step = Create(configuration);
                    // A step is recorded only after its Apply returns, so a step that threw is not
                    // restored. Inserting at the front keeps the list newest first, which is the
                    // order Restore walks.
                    step.Apply(deploymentContext);
                    applied.Insert(0, step);
                }
            }
            catch
            {
                // The steps already applied are restored newest first, then the original error is
                // rethrown. An error thrown while restoring propagates in its place.
                Restore(applied, deploymentContext);
                throw;
            }

            return applied;
        }

        /// <summary>
        /// Steps are restored in the order given, so pass the list from Apply to undo them in
        /// reverse. A step whose restore throws stops the remaining steps from being restored.
        /// </summary>
        public void Restore(IEnumerable<IDeploymentTransformationStep> appliedSteps, IDeploymentContext deploymentContext)
        {
            foreach (var step in appliedSteps)
            {
                step.Restore(deploymentContext);
            }
        }
    }
}
