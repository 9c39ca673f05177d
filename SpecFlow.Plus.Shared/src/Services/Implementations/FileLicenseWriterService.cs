/*
 * Writes a license through the file provider as two lines, and reports whether the write
 * succeeded.
 */
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;
using SpecFlow.Plus.Shared.Models;
using SpecFlow.Plus.Shared.ResultModel;
using SpecFlow.Plus.Shared.Services.Licensing;

namespace SpecFlow.Plus.Shared.Services.Implementations;

public class FileLicenseWriterService : ILicenseWriterService
{
    private readonly ILicenseFileProvider _licenseFileProvider;

    public FileLicenseWriterService(ILicenseFileProvider licenseFileProvider)
    {
        _licenseFileProvider = licenseFileProvider;
    }

    #region ILicenseWriterService Members

    public bool WriteLicense(FSharpOption<StorageLicenseInfo> storageLicenseInfo)
    {
        if (storageLicenseInfo.IsSome())
        {
            // The line order, key first and holder second, must match what
            // FileLicenseReaderService expects when it reads the file back.
            var licenseFileContents = new[] { storageLicenseInfo.Value.LicenseKey, storageLicenseInfo.Value.IssuedTo };
            var writeFileResult = _licenseFileProvider.WriteLicenseFile(licenseFileContents);
            return writeFileResult is ISuccess;
        }

        // A None license returns false without touching the file.
        return false;
    }

    #endregion ILicenseWriterService Members
}
