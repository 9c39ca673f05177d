namespace TechTalk.SpecRun
{
    /// <summary>
    /// Generated version information.
    /// </summary>
    public class VersionInfo
    {
        /// <summary>
        /// Gets the version used when the system components SpecRun (and some other) were built and packed.
        /// </summary>
        public static string AssemblyVersion => ThisAssembly.AssemblyVersion;

        /// <summary>
        /// Gets the version used when the system components SpecRun (and some other) were built and packed.
        /// </summary>
        public static string AssemblyFileVersion => ThisAssembly.AssemblyFileVersion;

        /// <summary>
        /// Gets the version used when the system components SpecRun (and some other) were built and packed.
        /// </summary>
        public static string AssemblyInformationalVersion => ThisAssembly.AssemblyInformationalVersion;

        /// <summary>
        /// Gets the version used when the system components SpecRun (and some other) were built and packed.
        /// </summary>
        public static string NuGetVersion => ThisAssembly.AssemblyInformationalVersion.Replace("+", "-");
    }
}
