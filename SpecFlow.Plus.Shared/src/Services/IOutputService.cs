/*
 * Text output with plain, error, warning and info lines, plus an empty-line overload.
 */
namespace SpecFlow.Plus.Shared.Services
{
    public interface IOutputService
    {
        void Write(string value);
        void WriteLine();
        void WriteLine(string value);
        void WriteErrorLine(string value);
        void WriteWarningLine(string value);
        void WriteInfoLine(string value);
    }
}
