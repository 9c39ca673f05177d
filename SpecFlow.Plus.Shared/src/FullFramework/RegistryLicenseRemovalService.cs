/*
 * Deletes the current user's registry licence key, but only when it holds a complete licence with
 * the default value and issuedTo both stored as strings. Otherwise it returns false and leaves the
 * key untouched.
 */
using Microsoft.Win32;
using SpecFlow.Plus.Shared.Services.Licensing;

namespace FullFramework;

public class RegistryLicenseRemovalService : ILicenseRemovalService
{
    public bool RemoveLicense()
    {
        using var licenseKey = Registry.CurrentUser.OpenSubKey(@"Software\TechTalk\SpecFlow.Plus\License", RegistryKeyPermissionCheck.ReadSubTree);
        if (licenseKey is null)
        {
            return false;
        }

        if (licenseKey.GetValue(null) is not string || licenseKey.GetValue("issuedTo") is not string)
        {
            return false;
        }

        // The read-only handle above serves only for the check. Deletion goes through the root
        // key, and passing true makes it throw if the key has vanished since the check.
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\TechTalk\SpecFlow.Plus\License", true);
        return true;
    }
}
