namespace TechTalk.SpecRun.Framework
{
    /// <summary>
    /// Hook for the customizations a test run applies.
    /// </summary>
    public interface ISpecFlowCustomizations
    {
        void ApplyTestRunCustomizations();
    }
}
