/*
 * Turns an optional StorageLicenseInfo into an optional decoded LicenseInfo.
 */
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Models;
using SpecFlow.Plus.Shared.ResultModel;

namespace SpecFlow.Plus.Shared.Services.Licensing
{
    public interface ILicenseDeserializationService
    {
        FSharpOption<LicenseInfo> DeserializeLicense(FSharpOption<StorageLicenseInfo> storageLicenseInfo);
    }
}
