/*
 * Reads a stored licence from a key under the current user's registry hive. The key's default
 * value holds the licence key and its issuedTo value holds the holder. The result is None unless
 * both values are present as strings.
 */
using System.Security;
using Microsoft.FSharp.Core;
using Microsoft.Win32;
using SpecFlow.Plus.Shared.Models;
using SpecFlow.Plus.Shared.Services.Licensing;

namespace FullFramework;

public class RegistryLicenseReaderService : ILicenseReaderService
{
    public FSharpOption<StorageLicenseInfo> ReadLicense()
    {
        using var licenseKey = Registry.CurrentUser.OpenSubKey(@"Software\TechTalk\SpecFlow.Plus\License", RegistryKeyPermissionCheck.ReadSubTree);
            
        if (licenseKey is null)
            return FSharpOption<StorageLicenseInfo>.None;

        var licenseKeyValue = licenseKey.GetValue(null) as string;
        // The "as string" cast turns a missing value, or one of another registry type, into null.
        // issuedTo is read only when the licence key value exists.
        var licenseIssuedTo = licenseKeyValue is null ? null : licenseKey.GetValue("issuedTo") as string;
            
        if (licenseKeyValue is null || licenseIssuedTo is null)
            return FSharpOption<StorageLicenseInfo>.None;

        return FSharpOption<StorageLicenseInfo>.Some(new StorageLicenseInfo(licenseKeyValue, licenseIssuedTo));
    }
}
