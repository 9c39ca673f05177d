/*
 * Stores a licence under the current user's registry key, creating the key if needed. The licence
 * key goes in the default value and the holder in issuedTo. Returns false when there is no licence
 * or the key can't be opened.
 */
using Microsoft.FSharp.Core;
using Microsoft.Win32;
using SpecFlow.Plus.Shared.Models;
using SpecFlow.Plus.Shared.Services.Licensing;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;

namespace FullFramework;

public class RegistryLicenseWriterService : ILicenseWriterService
{
    public bool WriteLicense(FSharpOption<StorageLicenseInfo> storageLicenseInfo)
    {
        if (storageLicenseInfo.IsNone())
        {
            return false;
        }

        using var client = Registry.CurrentUser.CreateSubKey(@"Software\TechTalk\SpecFlow.Plus\License", RegistryKeyPermissionCheck.ReadWriteSubTree);
        if (client is null)
        {
            return false;
        }
            
        // A null value name writes the key's unnamed default value, which is where the registry
        // reader and removal services look for it.
        client.SetValue(null, storageLicenseInfo.Value.LicenseKey);
        client.SetValue("issuedTo", storageLicenseInfo.Value.IssuedTo);
        return true;
    }
}
