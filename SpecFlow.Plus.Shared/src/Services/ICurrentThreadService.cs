/*
 * Reads the current thread's name, and sets it only when none is set, returning a bool.
 */
namespace SpecFlow.Plus.Shared.Services
{
    public interface ICurrentThreadService
    {
        bool SetNameIfNull(string name);
        string GetName();
    }
}
