using System;
using System.Threading.Tasks;

namespace SpecFlow.Plus.Shared.Threading;

/// <summary>
/// Runs an async operation to completion from synchronous code, off the caller's synchronization
/// context so it cannot deadlock on it.
/// </summary>
public static class AsyncHelper
{
    public static T RunSync<T>(Func<Task<T>> func)
    {
        return Task.Run(func).GetAwaiter().GetResult();
    }
}
