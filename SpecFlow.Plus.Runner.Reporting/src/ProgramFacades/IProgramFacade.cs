/*
 * Exposes the generate command to the program, returning an integer exit code.
 */
using SpecFlow.Plus.Runner.Reporting.ProgramParameters;

namespace SpecFlow.Plus.Runner.Reporting.ProgramFacades
{
    public interface IProgramFacade
    {
        int Generate(GenerateParameters parameters);
    }
}
