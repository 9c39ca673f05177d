/*
 * Writes an optional license key and holder to storage, reporting success as a bool.
 */
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Models;

namespace SpecFlow.Plus.Shared.Services.Licensing
{
    public interface ILicenseWriterService
    {
        bool WriteLicense(FSharpOption<StorageLicenseInfo> storageLicenseInfo);
    }
}
