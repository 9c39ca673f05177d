namespace TechTalk.SpecRun.Framework.Logging
{
    /// <summary>
    /// The run's tracer as the test threads share it: calls from several threads reach the
    /// tracer one at a time, in their order, on a thread of the broker's own, so that what the
    /// tracer writes to the console is not taken for the output of a running test.
    /// </summary>
    public interface ITestRunTracerBroker : ITestRunTracer
    {
    }
}
