/*
 * Presents two license writers as one, passing the same license to both on every write and
 * returning true only when both writes succeed.
 */
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Models;
using SpecFlow.Plus.Shared.Services.Licensing;

namespace SpecFlow.Plus.Shared.Services.Implementations;

public class DualLicenseWriterService<T1, T2> : ILicenseWriterService
    where T1 : ILicenseWriterService
    where T2 : ILicenseWriterService
{
    private readonly T1 _first;
    private readonly T2 _second;

    public DualLicenseWriterService(T1 first, T2 second)
    {
        _first = first;
        _second = second;
    }

    #region ILicenseWriterService Members

    public bool WriteLicense(FSharpOption<StorageLicenseInfo> storageLicenseInfo)
    {
        // Both writes always run, in this order, because neither result is tested until after the
        // second call; a short-circuiting && would skip the second.
        var firstServiceSuccess = _first.WriteLicense(storageLicenseInfo);
        var result = _second.WriteLicense(storageLicenseInfo);
        return firstServiceSuccess && result;
    }

    #endregion ILicenseWriterService Members
}
