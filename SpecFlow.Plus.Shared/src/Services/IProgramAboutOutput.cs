/*
 * Writes the program's about text to an output.
 */
namespace SpecFlow.Plus.Shared.Services
{
    public interface IProgramAboutOutput
    {
        void WriteAbout();
    }
}
