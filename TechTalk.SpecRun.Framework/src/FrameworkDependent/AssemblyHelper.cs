/*
 * Loads a test assembly into its own load context and, when the assembly has dependency metadata,
 * builds a cache from it and hooks the default context's Resolving event. Managed and native
 * dependencies are then looked up through that cache first. Disposing unhooks the event. Logging
 * goes through an adapter that goes quiet once the wrapped logger is disposed.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using SpecFlow.Plus.Shared.Services.Logging;
using Microsoft.Extensions.DependencyModel;

namespace TechTalk.SpecRun.Framework.FrameworkDependent
{
    class AssemblyHelper : AssemblyLoadContext, IDisposable
    {
        /// <summary>
        /// Stays null if the file is missing, loading yields null, or there is no dependency
        /// context; every method checks for null before using it.
        /// </summary>
        private readonly DependencyContextAssemblyCache assemblyCache;
        private ITestLogger _logger;

        public AssemblyHelper(string assemblyFileName, ITestLogger logger)
        {
            _logger = new NopIfDisposedTestLoggerAdapter(logger);
            if (!File.Exists(assemblyFileName))
            {
                return;
            }

            var assembly = LoadFromAssemblyPath(assemblyFileName);
            if (assembly == null)
            {
                return;
            }

            var probingDirectoriesProvider = new SpecFlowPlusAdditionalProbingDirectoriesProvider();
            var dependencyContext = DependencyContext.Load(assembly);
            if (dependencyContext == null)
            {
                return;
            }

            this.assemblyCache = new DependencyContextAssemblyCache(Path.GetDirectoryName(assemblyFileName), dependencyContext, probingDirectoriesProvider, _logger);
            // The handler goes on the default context, so it runs for any failed resolution there.
            // Dispose removes it and uses a non-null cache as the sign it was added.
            Default.Resolving += OnResolving;
        }

        public void Dispose()
        {
            if (this.assemblyCache != null)
            {
                Default.Resolving -= OnResolving;
            }
        }

        /// <summary>
        /// Names this context is asked for are sent to the default context, so a failure there goes
        /// on to OnResolving.
        /// </summary>
        protected override Assembly Load(AssemblyName assemblyName)
        {
            return Default.LoadFromAssemblyName(assemblyName);
        }

        protected override IntPtr LoadUnmanagedDll(string unmanagedDllName)
        {
            IntPtr unmanagedAssembly = IntPtr.Zero;
            if (this.assemblyCache != null)
            {
                // A zero result from the cache means not found, so the base lookup runs next.
                unmanagedAssembly = this.assemblyCache.LoadUnmanagedLibrary(unmanagedDllName, path => LoadUnmanagedDllFromPath(path));
            }
            if ((unmanagedAssembly) == IntPtr.Zero)
            {
                unmanagedAssembly = base.LoadUnmanagedDll(unmanagedDllName);
            }
            return unmanagedAssembly;
        }

        private Assembly OnResolving(AssemblyLoadContext context, AssemblyName name) {
            _logger.Log($"Assembly resolving {name}");
            // Returns null when there is no cache, so resolution goes on without it.
            return this.assemblyCache?.LoadManagedDll(name.Name, path => LoadFromAssemblyPath(path));
        }

        class NopIfDisposedTestLoggerAdapter : ITestLogger, IDisposable 
        {
            private readonly ITestLogger _inner;
            private bool _isDisposed;

            public NopIfDisposedTestLoggerAdapter(ITestLogger inner)
            {
                _inner = inner;
            }

            public void Dispose()
            {
                // Set first so Log and Flush calls made after this point skip the inner logger.
                _isDisposed = true;
                HandleObjectDisposedException(() => ((IDisposable)_inner).Dispose());
            }

            public void Log(string message)
            {
                if (_isDisposed) return;
                HandleObjectDisposedException(() => _inner.Log(message));
            }

            public void Log(LogEntry logEntry, string threadName)
            {
                if (_isDisposed) return;
                HandleObjectDisposedException(() => _inner.Log(logEntry, threadName));
            }

            public void Flush()
            {
                if (_isDisposed) return;
                HandleObjectDisposedException(() => _inner.Flush());
            }

            /// <summary>
            /// An ObjectDisposedException from the inner logger marks this adapter disposed, so
            /// later calls become no-ops. Other exceptions still propagate.
            /// </summary>
            private void HandleObjectDisposedException(Action action) 
            {
                try
                {
                    action();
                }
                catch (ObjectDisposedException)
                {
                    _isDisposed = true;
                }
            }
        }
    }
}
