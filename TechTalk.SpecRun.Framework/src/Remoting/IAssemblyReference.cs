/*
 * Names an assembly by location and full name and resolves it to an Assembly.
 */
using System.Reflection;

namespace TechTalk.SpecRun.Framework.Remoting
{
    public interface IAssemblyReference
    {
        string Location { get; }

        string FullName { get; }

        Assembly Resolve();
    }
}
