/*
 * Finds the folder that holds a given assembly file, working from its code base location.
 */
namespace SpecFlow.Plus.Shared.Services.Implementations
{
    using System;
    using System.IO;
    using System.Reflection;
    using SpecFlow.Plus.Shared.Models;

    public class AssemblyFolderHelper : IAssemblyFolderHelper
    {
        private readonly IUriCleaner _uriCleaner;

        public AssemblyFolderHelper(IUriCleaner uriCleaner)
        {
            _uriCleaner = uriCleaner;
        }

        public string GetTestAssemblyFolder(Assembly assembly)
        {
            // Strips the scheme, converts slashes, then unescapes percent sequences such as %20
            // before taking the directory part.
            return Path.GetDirectoryName(Uri.UnescapeDataString(_uriCleaner.ConvertSlashes(_uriCleaner.StripSchema(assembly.CodeBase))));
        }
    }
}
