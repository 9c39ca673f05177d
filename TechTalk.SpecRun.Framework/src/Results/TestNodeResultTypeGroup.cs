namespace TechTalk.SpecRun.Framework.Results
{
    /// <summary>
    /// The outcome classes the result types fall into; failures count as errors.
    /// </summary>
    public enum TestNodeResultTypeGroup
    {
        Unknown,
        Success,
        Pending,
        Warning,
        Error,
        Failure = Error,
        UserCancelled
    }

    public static class TestNodeResultTypeGroupExtensions
    {
        /// <summary>
        /// Follows the bands of TestNodeResultType: succeeded and ignored are successes, pending
        /// is pending, the other not-run results are warnings, and failures and errors are errors.
        /// </summary>
        public static TestNodeResultTypeGroup GetGroup(this TestNodeResultType resultType)
        {
            var value = (int)resultType;
            if (value >= 100 && value < 300) return TestNodeResultTypeGroup.Success;
            if (value >= 300 && value < 400) return TestNodeResultTypeGroup.Pending;
            if (value >= 400 && value < 500) return TestNodeResultTypeGroup.Warning;
            if (value >= 500) return TestNodeResultTypeGroup.Error;
            return TestNodeResultTypeGroup.Unknown;
        }
    }
}
