/*
 * Represents a failure described by a text message, which ToString returns unchanged. The generic
 * subclass only adds the typed failure interface.
 */
namespace SpecFlow.Plus.Shared.ResultModel
{
    public class Failure : IFailure
    {
        public Failure(string description)
        {
            Description = description;
        }

        public string Description { get; }

        public override string ToString()
        {
            return Description;
        }
    }

    public class Failure<T> : Failure, IFailure<T>
    {
        public Failure(string description) : base(description)
        { }
    }
}
