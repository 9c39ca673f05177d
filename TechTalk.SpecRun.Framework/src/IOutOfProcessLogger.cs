/*
 * A single-method sink for log message text.
 */
namespace TechTalk.SpecRun.Framework
{
    public interface IOutOfProcessLogger
    {
        void Log(string message);
    }
}
