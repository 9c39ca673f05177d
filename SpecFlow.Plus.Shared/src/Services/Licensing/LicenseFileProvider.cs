/*
 * Reads, writes and deletes the license file through the file system service, mapping each outcome
 * to a success or failure result. Every operation first builds the file path from an OS-specific
 * template and expands its environment variables. The file therefore lives under the user's home
 * directory on Unix-like systems and under %appdata% on Windows.
 */
namespace SpecFlow.Plus.Shared.Services.Licensing
{
    using System;
    using System.Collections.Generic;
    using SpecFlow.Plus.Shared.ResultModel;
    using SpecFlow.Plus.Shared.Services.Runtime;
    using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;

    public class LicenseFileProvider : ILicenseFileProvider
    {
        private readonly IFileSystemService _fileSystemService;
        private readonly IRuntimeInformationProvider _runtimeInformationProvider;

        public LicenseFileProvider(IFileSystemService fileSystemService, IRuntimeInformationProvider runtimeInformationProvider)
        {
            _fileSystemService = fileSystemService;
            _runtimeInformationProvider = runtimeInformationProvider;
        }

        public IResult<IEnumerable<string>> GetLicenseFile()
        {
            string filePath = Environment.ExpandEnvironmentVariables(this.GetLicenseKeyFilePath());
            var licenseLines = _fileSystemService.ReadLinesFromFile(filePath);

            // An absent option from the reader becomes a failure; a present but empty sequence
            // still counts as success.
            if (licenseLines.IsNone())
            {
                return Result<IEnumerable<string>>.Failure("License file could not be found");
            }

            return Result<IEnumerable<string>>.Success(licenseLines.Value);
        }

        public IResult WriteLicenseFile(IEnumerable<string> content)
        {
            string filePath = Environment.ExpandEnvironmentVariables(this.GetLicenseKeyFilePath());

            bool writeSuccess = _fileSystemService.WriteLinesToFile(filePath, content);
            if (!writeSuccess)
            {
                // The expanded path goes into the message, so it shows the real location that
                // failed.
                return Result.Failure("Could not write to license file '" + filePath + "'");
            }

            return Result.Success();
        }

        public IResult DeleteLicenseFile()
        {
            string filePath = Environment.ExpandEnvironmentVariables(this.GetLicenseKeyFilePath());

            bool deleteSuccess = _fileSystemService.DeleteFile(filePath);
            if (!deleteSuccess)
            {
                return Result.Failure("Could not delete license file '" + filePath + "'");
            }

            return Result.Success();
        }

        public string GetLicenseKeyFilePath()
        {
            // Unix-like systems are checked before Windows; if neither check passes, the method
            // throws instead of returning a path, and every file operation above throws with it.
            if (_runtimeInformationProvider.IsOperatingSystemUnixoid())
            {
                return "%HOME%/.techtalk/specflowplus/license";
            }

            if (_runtimeInformationProvider.IsOperatingSystemWindows())
            {
                return "%appdata%\\TechTalk\\SpecFlowPlus\\license";
            }

            throw new NotSupportedException("The current operating system is not supported.");
        }
    }
}
