/*
 * Ways to handle a file that already exists, with Default as zero.
 */
namespace TechTalk.SpecRun.Framework.Configuration
{
    public enum ExistingFileHandlingStrategy
    {
        Default = 0,
        Overwrite = 1,
        IncrementFilename = 2
    }
}
