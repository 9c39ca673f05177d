/*
 * Reads a license from a primary reader and asks a fallback reader only when the primary finds
 * none.
 */
using Microsoft.FSharp.Core;
using SpecFlow.Plus.Shared.Extensions.FSharpExtensions;
using SpecFlow.Plus.Shared.Models;
using SpecFlow.Plus.Shared.Services.Licensing;

namespace SpecFlow.Plus.Shared.Services.Implementations;

public class FallbackLicenseReaderService<TPrimary, TFallback> : ILicenseReaderService
    where TPrimary : ILicenseReaderService
    where TFallback : ILicenseReaderService
{
    private readonly TFallback _fallback;
    private readonly TPrimary _primary;

    public FallbackLicenseReaderService(TPrimary primary, TFallback fallback)
    {
        _primary = primary;
        _fallback = fallback;
    }

    #region ILicenseReaderService Members

    public FSharpOption<StorageLicenseInfo> ReadLicense()
    {
        var primaryReadInfo = _primary.ReadLicense();
        // The fallback is consulted only on None; whenever the primary finds a license, that
        // license is returned unchanged, even if the fallback also holds one.
        if (primaryReadInfo.IsNone())
            return _fallback.ReadLicense();
        return primaryReadInfo;
    }

    #endregion ILicenseReaderService Members
}
