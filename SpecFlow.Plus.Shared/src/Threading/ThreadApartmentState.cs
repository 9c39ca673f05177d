using System.Threading;

namespace SpecFlow.Plus.Shared.Threading;

/// <summary>
/// The apartment states the runner compares with, under the values of System.Threading.ApartmentState.
/// </summary>
public static class ThreadApartmentState
{
    public const ApartmentState STA = ApartmentState.STA;
}
