/*
 * Reads the license from a file obtained through ILicenseFileProvider. A successful read with
 * exactly two lines becomes a StorageLicenseInfo; anything else yields None.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Models;
using SpecFlow.Plus.Shared.ResultModel;
using SpecFlow.Plus.Shared.Services.Licensing;

namespace SpecFlow.Plus.Shared.Services.Implementations;

public class FileLicenseReaderService : ILicenseReaderService
{
    private readonly ILicenseFileProvider _licenseFileProvider;

    public FileLicenseReaderService(ILicenseFileProvider licenseFileProvider)
    {
        _licenseFileProvider = licenseFileProvider;
    }

    #region ILicenseReaderService Members

    public FSharpOption<StorageLicenseInfo> ReadLicense()
    {
        var licenseFile = _licenseFileProvider.GetLicenseFile();
        return GetStorageLicenseInfoFromTextLines(licenseFile);
    }

    #endregion ILicenseReaderService Members

    public FSharpOption<StorageLicenseInfo> GetStorageLicenseInfoFromTextLines(
        IResult<IEnumerable<string>> textLinesResult)
    {
        // A failed result, or any line count other than two (zero, one, three and so on), gives
        // None. The successful sequence is enumerated twice, once by Count and again by ToArray.
        if (textLinesResult is ISuccess<IEnumerable<string>> licenseTextLinesSuccess &&
            licenseTextLinesSuccess.Result.Count() == 2)
        {
            var licenseTextLines = licenseTextLinesSuccess.Result.ToArray();
            // Line one is passed as the first constructor argument and line two as the second, the
            // same order in which FileLicenseWriterService writes LicenseKey and IssuedTo.
            return FSharpOption<StorageLicenseInfo>.Some(
                new StorageLicenseInfo(licenseTextLines[0], licenseTextLines[1]));
        }

        return FSharpOption<StorageLicenseInfo>.None;
    }
}
