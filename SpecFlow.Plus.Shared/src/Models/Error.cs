/*
 * Holds one description value of any type, set once at construction.
 */
namespace SpecFlow.Plus.Shared.Models
{
    public class Error<T>
    {
        public Error(T description)
        {
            Description = description;
        }

        public T Description { get; }
    }
}
