namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// Is responsible of adjusting the configuration file to allow specs to run.
    /// </summary>
    public interface IDeploymentTransformationStep
    {
        /// <summary>
        /// Adjusts the configuration file.
        /// </summary>
        void Apply(IDeploymentContext deploymentContext);

        /// <summary>
        /// Restores the configuration file to its original state.
        /// </summary>
        void Restore(IDeploymentContext deploymentContext);
    }
}
