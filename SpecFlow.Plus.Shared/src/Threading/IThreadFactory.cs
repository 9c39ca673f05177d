/*
 * Declares a factory interface through which callers get Thread objects for a ThreadStart
 * delegate, with an optional name, apartment state, or background setting.
 */
namespace SpecFlow.Plus.Shared.Threading
{
    using System.Threading;

    public interface IThreadFactory
    {
        Thread CreateThreadWithNameAndApartmentState(string name, ApartmentState apartmentState, ThreadStart threadStart);
        Thread CreateThreadWithName(string name, ThreadStart threadStart);
        Thread CreateThreadWithApartmentState(ApartmentState apartmentState, ThreadStart threadStart);
        Thread CreateThread(ThreadStart threadStart);
        Thread CreateBackgroundThread(ThreadStart threadStart);
    }
}
