using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace TechTalk.SpecRun.Framework.Executor
{
    /// <summary>
    /// Lets the executor program load assemblies that lie in subfolders of its own folder.
    /// </summary>
    public static class SubfolderAssemblyResolver
    {
        public static void Enable()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                var fileName = new AssemblyName(args.Name).Name + ".dll";
                var path = Directory.EnumerateFiles(AppDomain.CurrentDomain.BaseDirectory, fileName, SearchOption.AllDirectories).FirstOrDefault();
                return path == null ? null : Assembly.LoadFrom(path);
            };
        }
    }
}
