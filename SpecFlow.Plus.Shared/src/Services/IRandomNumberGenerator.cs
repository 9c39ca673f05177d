/*
 * Returns a random integer bounded by min and max.
 */
namespace SpecFlow.Plus.Shared.Services
{
    public interface IRandomNumberGenerator
    {
        int Get(int min, int max);
    }
}
