/*
 * License access in one place: read the decoded license as an option, store a key and holder, or
 * remove it.
 */
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Models;

namespace SpecFlow.Plus.Shared.Services.Licensing
{
    public interface ILicenseService
    {
        FSharpOption<LicenseInfo> GetLicense();
        bool SetLicense(StorageLicenseInfo storageLicenseInfo);
        bool RemoveLicense();
    }
}
