/*
 * Presents two license removal services as one, calling both on every removal and reporting
 * success only when both succeed.
 */
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Models;
using SpecFlow.Plus.Shared.Services.Licensing;

namespace SpecFlow.Plus.Shared.Services.Implementations;

public class DualLicenseRemovalService<T1, T2> : ILicenseRemovalService
    where T1 : ILicenseRemovalService
    where T2 : ILicenseRemovalService
{
    private readonly T1 _first;
    private readonly T2 _second;

    public DualLicenseRemovalService(T1 first, T2 second)
    {
        _first = first;
        _second = second;
    }

    #region ILicenseRemovalService Members

    public bool RemoveLicense()
    {
        // The first result is kept in a variable so that the second removal runs even when the
        // first fails; a direct && would skip it.
        var firstServiceSuccess = _first.RemoveLicense();
        var result = _second.RemoveLicense();
        return firstServiceSuccess && result;
    }

    #endregion ILicenseRemovalService Members
}
