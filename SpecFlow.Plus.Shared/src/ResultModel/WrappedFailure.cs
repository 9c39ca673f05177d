/*
 * Extends a text failure with an inner failure. It renders as its description, a semicolon, then
 * the inner failure's text, recursing through nested wrapped failures.
 */
namespace SpecFlow.Plus.Shared.ResultModel
{
    public class WrappedFailure : Failure
    {
        public WrappedFailure(string description, IFailure innerFailure) 
            : base(description)
        {
            InnerFailure = innerFailure;
        }

        public IFailure InnerFailure { get; }

        public string GetStringOfInnerFailure()
        {
            switch (InnerFailure)
            {
                // This is checked before the Failure case because WrappedFailure is itself a
                // Failure, and reversing the order would drop nested descriptions.
                case WrappedFailure wrappedFailure:
                    return wrappedFailure.ToString();
                case Failure plainFailure:
                    return plainFailure.Description;
                default:
                    return InnerFailure?.ToString();
            }
        }

        public override string ToString()
        {
            // For example, "Load failed" wrapping a plain "File missing" gives "Load failed; File
            // missing". With a null inner failure the result is "Load failed; ".
            return $"{Description}; {GetStringOfInnerFailure()}";
        }
    }

    public class WrappedFailure<T> : WrappedFailure, IFailure<T>
    {
        public WrappedFailure(string description, IFailure innerFailure)
            : base(description, innerFailure)
        {
        }
    }
}
