/*
 * Finds the folder belonging to a given test assembly.
 */
using System.Reflection;

namespace SpecFlow.Plus.Shared.Services
{
    public interface IAssemblyFolderHelper
    {
        string GetTestAssemblyFolder(Assembly assembly);
    }
}
