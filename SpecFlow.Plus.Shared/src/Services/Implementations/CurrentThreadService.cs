/*
 * Reads the name of the calling thread, and assigns one only when it is unset.
 */
namespace SpecFlow.Plus.Shared.Services.Implementations
{
    using System.Threading;

    public class CurrentThreadService : ICurrentThreadService
    {
        public bool SetNameIfNull(string name)
        {
            // An existing name is kept; false tells the caller nothing was assigned.
            if (Thread.CurrentThread.Name != null)
            {
                return false;
            }

            Thread.CurrentThread.Name = name;

            return true;
        }

        public string GetName()
        {
            return Thread.CurrentThread.Name;
        }
    }
}
