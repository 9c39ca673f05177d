using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Extensions.DependencyModel;
using SpecFlow.Plus.Shared.Services.Logging;

namespace TechTalk.SpecRun.Framework.FrameworkDependent
{
    /// <summary>
    /// Finds the files of a test assembly's dependencies from its dependency context (.deps.json): beside the
    /// test assembly first, then in the additional probing directories. Assets of this machine's runtime come
    /// before those of its fallbacks and the portable ones.
    /// </summary>
    class DependencyContextAssemblyCache
    {
        private readonly string _assemblyFolder;
        private readonly DependencyContext _dependencyContext;
        private readonly string[] _probingDirectories;
        private readonly ITestLogger _logger;
        private readonly string[] _runtimes;

        public DependencyContextAssemblyCache(string assemblyFolder, DependencyContext dependencyContext,
            SpecFlowPlusAdditionalProbingDirectoriesProvider probingDirectoriesProvider, ITestLogger logger)
        {
            _assemblyFolder = assemblyFolder;
            _dependencyContext = dependencyContext;
            _probingDirectories = probingDirectoriesProvider.GetAdditionalProbingDirectories().ToArray();
            _logger = logger;

            // Every platform that is neither Windows nor macOS is treated as linux.
            var os = RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? "win" : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? "osx" : "linux";
            // Gives runtime ids such as "linux-x64" or "win-arm64" from the lower-cased
            // architecture name.
            var runtime = os + "-" + RuntimeInformation.ProcessArchitecture.ToString().ToLowerInvariant();
            // Takes the fallbacks from the runtime graph in the deps file. If it has no entry for
            // this runtime, only the OS name is used, plus "unix" off Windows.
            var fallbacks = dependencyContext.RuntimeGraph.FirstOrDefault(graph => graph.Runtime == runtime)?.Fallbacks
                            ?? (os == "win" ? new[] { os } : new[] { os, "unix" });
            // "any" and "" (assets with no runtime) come last, so runtime-specific assets win.
            // Example without a graph entry: linux-x64, linux, unix, any, "".
            _runtimes = new[] { runtime }.Concat(fallbacks).Concat(new[] { "any", "" }).ToArray();
        }

        public Assembly LoadManagedDll(string assemblyName, Func<string, Assembly> managedAssemblyLoader)
        {
            // Managed names are matched without the extension and ignoring case.
            var path = FindFile(library => library.RuntimeAssemblyGroups,
                fileName => string.Equals(Path.GetFileNameWithoutExtension(fileName), assemblyName, StringComparison.OrdinalIgnoreCase));
            // When nothing is found the loader is never called.
            return path == null ? null : managedAssemblyLoader(path);
        }

        /// <summary>
        /// The name may come with or without the "lib" prefix and the file extension, e.g. "e_sqlite3" for
        /// libe_sqlite3.so.
        /// </summary>
        public IntPtr LoadUnmanagedLibrary(string unmanagedLibraryName, Func<string, IntPtr> unmanagedAssemblyLoader)
        {
            // Native names, unlike managed ones, are compared case-sensitively.
            var path = FindFile(library => library.NativeLibraryGroups,
                fileName => new[] { fileName, Path.GetFileNameWithoutExtension(fileName) }
                    .Any(name => name == unmanagedLibraryName || name == "lib" + unmanagedLibraryName));
            return path == null ? IntPtr.Zero : unmanagedAssemblyLoader(path);
        }

        private string FindFile(Func<RuntimeLibrary, IReadOnlyList<RuntimeAssetGroup>> assetGroups, Func<string, bool> isWanted)
        {
            // The runtime is the outer loop: a runtime-specific asset of any library beats a
            // portable asset of any library. Within one runtime, libraries keep their order in the
            // deps file.
            foreach (var runtime in _runtimes)
            foreach (var library in _dependencyContext.RuntimeLibraries)
            foreach (var assetPath in assetGroups(library).Where(group => group.Runtime == runtime).SelectMany(group => group.AssetPaths))
            {
                if (!isWanted(Path.GetFileName(assetPath)))
                    continue;

                // Without a path in the deps file, the package folder is the lower-cased
                // name/version, e.g. "My.Lib/1.2.0" becomes "my.lib/1.2.0".
                var packageFolder = library.Path ?? (library.Name + "/" + library.Version).ToLowerInvariant();
                // The candidates are tried in order: the bare file name beside the test assembly,
                // then the asset's relative path under that folder, then each probing directory's
                // package folder.
                var candidates = new[] { Path.Combine(_assemblyFolder, Path.GetFileName(assetPath)), Path.Combine(_assemblyFolder, assetPath) }
                    .Concat(_probingDirectories.Select(directory => Path.Combine(directory, packageFolder, assetPath)));
                var path = candidates.FirstOrDefault(File.Exists);
                // If no candidate file exists, the search goes on with later assets and runtimes
                // instead of failing.
                if (path != null)
                {
                    _logger.Log($"Resolved {Path.GetFileName(assetPath)} to {path}");
                    return path;
                }
            }

            return null;
        }
    }
}
