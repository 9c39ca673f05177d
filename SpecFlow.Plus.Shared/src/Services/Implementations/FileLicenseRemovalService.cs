/*
 * Removes the license by asking the file provider to delete the license file, and reports whether
 * that delete succeeded.
 */
using SpecFlow.Plus.Shared.Models;
using SpecFlow.Plus.Shared.ResultModel;
using SpecFlow.Plus.Shared.Services.Licensing;

namespace SpecFlow.Plus.Shared.Services.Implementations;

public class FileLicenseRemovalService : ILicenseRemovalService
{
    private readonly ILicenseFileProvider _licenseFileProvider;

    public FileLicenseRemovalService(ILicenseFileProvider licenseFileProvider)
    {
        _licenseFileProvider = licenseFileProvider;
    }

    #region ILicenseRemovalService Members

    public bool RemoveLicense()
    {
        var deleteLicenseResult = _licenseFileProvider.DeleteLicenseFile();
        // Success is judged only by the result's type: any ISuccess gives true, and every other
        // result gives false.
        return deleteLicenseResult is ISuccess;
    }

    #endregion ILicenseRemovalService Members
}
