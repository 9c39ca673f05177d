/*
 * Reads the stored license key and holder as an optional StorageLicenseInfo.
 */
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Models;
using SpecFlow.Plus.Shared.ResultModel;

namespace SpecFlow.Plus.Shared.Services.Licensing
{
    public interface ILicenseReaderService
    {
        FSharpOption<StorageLicenseInfo> ReadLicense();
    }
}
