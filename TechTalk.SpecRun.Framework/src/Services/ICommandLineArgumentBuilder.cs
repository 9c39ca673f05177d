/*
 * Collects command-line arguments one at a time and produces them as one arguments string.
 */
namespace TechTalk.SpecRun.Framework.Services
{
    public interface ICommandLineArgumentBuilder
    {
        /// <summary>
        /// Returning the builder type lets callers chain several AppendArgument calls before
        /// BuildArgumentsString.
        /// </summary>
        ICommandLineArgumentBuilder AppendArgument(string argument);
        string BuildArgumentsString();
    }
}
