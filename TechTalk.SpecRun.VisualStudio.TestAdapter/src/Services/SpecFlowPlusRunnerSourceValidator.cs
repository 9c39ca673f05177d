using System;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using TechTalk.SpecRun.VisualStudio.TestAdapter.Settings;

namespace TechTalk.SpecRun.VisualStudio.TestAdapter.Services
{
    /// <summary>
    /// A source is this runner's when it is an assembly with a class marked with TechTalk.SpecRun's
    /// Feature attribute, as discovery reads them; an assembly that only references TechTalk.SpecRun
    /// is not. The metadata is read without loading the assembly.
    /// </summary>
    public class SpecFlowPlusRunnerSourceValidator : ISpecFlowPlusRunnerSourceValidator
    {
        public bool IsSpecFlowPlusTestCaseSource(string source, SpecRunVsTestAdapterSettings settings)
        {
            if (!File.Exists(source))
                return false;

            try
            {
                using (var peReader = new PEReader(File.OpenRead(source)))
                {
                    if (!peReader.HasMetadata)
                        return false;
                    var metadata = peReader.GetMetadataReader();
                    return metadata.CustomAttributes.Any(attribute => IsFeatureAttribute(metadata, metadata.GetCustomAttribute(attribute).Constructor));
                }
            }
            catch (BadImageFormatException)
            {
                return false;
            }
        }

        private static bool IsFeatureAttribute(MetadataReader metadata, EntityHandle constructor)
        {
            if (constructor.Kind != HandleKind.MemberReference)
                return false;
            var type = metadata.GetMemberReference((MemberReferenceHandle)constructor).Parent;
            if (type.Kind != HandleKind.TypeReference)
                return false;
            var typeReference = metadata.GetTypeReference((TypeReferenceHandle)type);
            return metadata.GetString(typeReference.Namespace) == "TechTalk.SpecRun" && metadata.GetString(typeReference.Name) == "FeatureAttribute";
        }
    }
}
