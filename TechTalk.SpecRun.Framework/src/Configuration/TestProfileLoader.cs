/*
 * Turns profile XML from a file or a string into a TestProfile. The whole text is read first, so
 * it can be deserialized with the current schema namespace and, if that fails with an error that
 * mentions the older namespace, again with the older one. Any unknown attribute, element or node
 * stops loading, and the VSTest settings are validated. Afterwards an empty name falls back to the
 * project name, and the raw testThreads text is turned into a thread count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using TechTalk.SpecRun.Common.Helper;

namespace TechTalk.SpecRun.Framework.Configuration
{
    public class TestProfileLoader : ITestProfileLoader
    {
        private readonly IProcessorCount _processorCount;
        private readonly VsTestSettingsValidator _vsTestSettingsValidator;

        public TestProfileLoader()
        {
            _vsTestSettingsValidator = new VsTestSettingsValidator();
            _processorCount = new ProcessorCount();
        }

        /// <summary>
        /// The chained constructor builds the validator and a default processor count first, and
        /// the supplied count then replaces that default.
        /// </summary>
        public TestProfileLoader(IProcessorCount processorCount)
            : this()
        {
            _processorCount = processorCount;
        }

        public TestProfile LoadTestProfileFromFile(string filePath)
        {
            using (var fileReader = new StreamReader(filePath))
            {
                return LoadProfileWithDefaultNamespace(fileReader);
            }
        }

        public TestProfile LoadTestProfileFromXml(string xml)
        {
            using (var stringReader = new StringReader(xml))
            {
                return LoadProfileWithDefaultNamespace(stringReader);
            }
        }

        private TestProfile LoadProfileWithDefaultNamespace(TextReader reader)
        {
            // The text is read into a string once because the serializer may need a second pass
            // with a different namespace.
            var content = reader.ReadToEnd();

            TestProfile profileWithDefaultNamespace;
            try
            {
                profileWithDefaultNamespace = LoadProfileWithDefaultNamespace(content, "http://www.specflow.org/schemas/plus/TestProfile/1.5");
            }
            catch (SpecRunConfigurationException e)
            {
                // Only an error that names the older namespace triggers the retry. Every other
                // configuration error propagates unchanged, and so does a failure during the
                // retry.
                if (!e.Message.Contains("http://www.specrun.com/schemas/2011/09/TestProfile"))
                {
                    throw;
                }
                profileWithDefaultNamespace = LoadProfileWithDefaultNamespace(content, "http://www.specrun.com/schemas/2011/09/TestProfile");
            }
            
            // Name defaults to an empty string, so a profile without a name attribute takes the
            // project name, which itself defaults to "Unnamed project".
            if (profileWithDefaultNamespace.TestProfileSettings.Name.IsNullOrWhiteSpace())
            {
                profileWithDefaultNamespace.TestProfileSettings.Name = profileWithDefaultNamespace.TestProfileSettings.ProjectName;
            }
                
            profileWithDefaultNamespace.ExecutionSettings.TestThreadCount = CalculateTestThreadCount(profileWithDefaultNamespace.ExecutionSettings);

            return profileWithDefaultNamespace;
        }
        
        private int CalculateTestThreadCount(ExecutionSettings profileExecutionSettings)
        {
            // default thread count
            try
            {
                // Examples: null or empty gives 1. "max" in any letter case gives 7 on 8
                // processors and still 1 on 1 processor. "4" gives 4. "0", "-3" and "abc" all give
                // 1, because a failed parse leaves 0 and the result is clamped to at least 1.
                if (string.IsNullOrEmpty(profileExecutionSettings.TestThreadCountString))
                    return 1;

                if (profileExecutionSettings.TestThreadCountString.ToUpper() == "MAX")
                    return Math.Max(1, _processorCount.Value - 1);

                int threadCount;
                int.TryParse(profileExecutionSettings.TestThreadCountString, out threadCount);
                return Math.Max(1, threadCount);
            }
            catch(Exception e)
            { 
                // Failures here, such as one from reading the processor count, become
                // configuration errors that carry the full exception text.
                throw new SpecRunConfigurationException("TestThreadCount is invalid - " + e);
            }
        }

        private TestProfile LoadProfileWithDefaultNamespace(string content, string defaultNamespace)
        {
            try
            {
                var xmlSerializer = new XmlSerializer(typeof(TestProfile), defaultNamespace);

                // These handlers throw, so the first unrecognised attribute, element or node stops
                // deserialization instead of being skipped.
                xmlSerializer.UnknownAttribute += (sender, args) =>
                                {
                                    throw new SpecRunConfigurationException("Unknown configuration attribute: " + args.Attr.Name);
                                };

                xmlSerializer.UnknownElement += (sender, args) =>
                                {
                                    throw new SpecRunConfigurationException("Unknown configuration element: " + args.Element.Name);
                                };
                
                xmlSerializer.UnknownNode += (sender, args) =>
                                {
                                    throw new SpecRunConfigurationException("Unknown configuration node: " + args.Name);
                                };

                TestProfile testProfile;
                using (var stringReader = new StringReader(content))
                    testProfile = (TestProfile)xmlSerializer.Deserialize(stringReader);

                _vsTestSettingsValidator.Validate(testProfile.VsTestSettings);

                return testProfile;
            }
            catch (SpecRunConfigurationException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure, such as malformed XML, is wrapped with the whole chain of
                // inner messages.
                throw new SpecRunConfigurationException("Invalid configuration: " + GetMessage(ex), ex);
            }
        }

        public TestProfile LoadTestProfileFromFirstExistingFile(IEnumerable<string> filePaths)
        {
            // Paths are checked lazily and in order, so only the first existing file is loaded.
            // The result is null when no file exists, and a parse error in that file throws
            // instead of moving on to the next path.
            return filePaths.Where(File.Exists)
                .Select(LoadTestProfileFromFile)
                .FirstOrDefault();
        }

        public TestProfile LoadDefaultTestProfile()
        {
            // The object initializer sets values on the ExecutionSettings instance that the
            // TestProfile constructor created, and every other section keeps its constructor
            // defaults.
            return new TestProfile { ExecutionSettings = { StopAfterFailures = 3, TestThreadCount = 1, TestThreadCountString = "1", TestSchedulingMode = TestSchedulingMode.Sequential } };
        }

        private string GetMessage(Exception exception)
        {
            // Example: an outer "A" with inner "B" that has inner "C" gives "A -> B -> C".
            if (exception.InnerException == null)
                return exception.Message;

            return exception.Message + " -> " + GetMessage(exception.InnerException);
        }
    }
}
