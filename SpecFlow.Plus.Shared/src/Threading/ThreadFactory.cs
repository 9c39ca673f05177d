/*
 * Creates unstarted threads with an optional name, apartment state or background flag. Every
 * variant builds on CreateThread. Apartment state goes through the injected modifier, and a thread
 * that already has a name is reported to the logger as a Debug entry.
 */
using System.Threading;
using SpecFlow.Plus.Shared.Services.Logging;

namespace SpecFlow.Plus.Shared.Threading;

public class ThreadFactory : IThreadFactory
{
    private readonly ILogger _logger;
    private readonly IThreadApartmentStateModifier _threadApartmentStateModifier;

    public ThreadFactory(ILogger logger, IThreadApartmentStateModifier threadApartmentStateModifier)
    {
        _logger = logger;
        _threadApartmentStateModifier = threadApartmentStateModifier;
    }

    #region Implementation of IThreadFactory

    public Thread CreateThreadWithNameAndApartmentState(string name, ApartmentState apartmentState, ThreadStart threadStart)
    {
        var thread = CreateThreadWithName(name, threadStart);
        // The name is set first and then the apartment state, both before the caller starts the
        // thread, because apartment state can only be changed before start.
        _threadApartmentStateModifier.SetThreadApartmentState(thread, apartmentState);
        return thread;
    }

    public Thread CreateThreadWithName(string name, ThreadStart threadStart)
    {
        var thread = CreateThread(threadStart);
        // A freshly constructed thread has no name, so the requested name is normally assigned
        // here.
        if (thread.Name == null)
        {
            thread.Name = name;
        }
        else
        {
            _logger.Debug($"Thread {Thread.CurrentThread.ManagedThreadId} should be named {name}, but has name {Thread.CurrentThread.Name}");
        }
        return thread;
    }

    public Thread CreateThreadWithApartmentState(ApartmentState apartmentState, ThreadStart threadStart)
    {
        var thread = CreateThread(threadStart);
        _threadApartmentStateModifier.SetThreadApartmentState(thread, apartmentState);
        return thread;
    }

    /// <summary>
    /// Only constructs the thread. The caller must call Start.
    /// </summary>
    public Thread CreateThread(ThreadStart threadStart)
    {
        return new Thread(threadStart);
    }

    public Thread CreateBackgroundThread(ThreadStart threadStart)
    {
        var thread = CreateThread(threadStart);
        // A background thread does not keep the process alive once all foreground threads have
        // ended.
        thread.IsBackground = true;
        return thread;
    }
    #endregion
}
