/*
 * Wraps a supplied System.Random as the random number service.
 */
namespace SpecFlow.Plus.Shared.Services.Implementations
{
    public class SystemRandomNumberGenerator : IRandomNumberGenerator
    {
        private readonly System.Random _random;

        public SystemRandomNumberGenerator(System.Random random)
        {
            _random = random;
        }

        public int Get(int min, int max)
        {
            // Next excludes max, so results run from min to max minus one.
            return _random.Next(min, max);
        }
    }
}
