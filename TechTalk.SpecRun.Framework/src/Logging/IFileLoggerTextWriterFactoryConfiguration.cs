/*
 * Provides the file name setting as a read-only value for the file logger writer factory.
 */
namespace TechTalk.SpecRun.Framework.Logging
{
    public interface IFileLoggerTextWriterFactoryConfiguration
    {
        string FileName { get; }
    }
}
