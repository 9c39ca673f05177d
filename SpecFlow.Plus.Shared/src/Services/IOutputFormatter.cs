/*
 * Contravariant string formatter, so one written for a base type also formats derived types.
 */
namespace SpecFlow.Plus.Shared.Services
{
    public interface IOutputFormatter<in T>
    {
        string ToString(T value);
    }
}
