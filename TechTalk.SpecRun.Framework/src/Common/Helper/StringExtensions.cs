namespace TechTalk.SpecRun.Common.Helper
{
    public static class StringExtensions
    {
        /// <summary>
        /// True for null, empty, or only white-space text.
        /// </summary>
        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }
    }
}
