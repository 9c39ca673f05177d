/*
 * Holds a log file name, fixed at construction, as the configuration a file logger writer factory
 * reads.
 */
namespace TechTalk.SpecRun.Framework.Logging {

    public class CustomFileLoggerTextWriterFactoryConfiguration : IFileLoggerTextWriterFactoryConfiguration {
        public CustomFileLoggerTextWriterFactoryConfiguration(string fileName) {
            FileName = fileName;
        }

        public string FileName { get; }
    }
}
