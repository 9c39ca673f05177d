/*
 * Extends an exception failure with an inner failure, so a chain of causes renders as one line:
 * the exception text, a semicolon, then the inner failure's text.
 */
namespace SpecFlow.Plus.Shared.ResultModel
{
    public class WrappedExceptionFailure : ExceptionFailure
    {
        public WrappedExceptionFailure(System.Exception exception, IFailure innerFailure) 
            : base(exception)
        {
            InnerFailure = innerFailure;
        }

        public IFailure InnerFailure { get; }

        /// <summary>
        /// A wrapped failure renders its whole chain, and a plain failure gives only its
        /// description. Anything else falls back to its own ToString. A null inner failure yields
        /// null, which the interpolation prints as empty.
        /// </summary>
        public string GetStringOfInnerFailure()
        {
            switch (InnerFailure)
            {
                // This case must stay before the Failure case, because WrappedFailure derives from
                // Failure and would otherwise lose its nested descriptions.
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
            return $"{Exception}; {GetStringOfInnerFailure()}";
        }
    }

    public class WrappedExceptionFailure<T> : WrappedExceptionFailure, IFailure<T>
    {
        public WrappedExceptionFailure(System.Exception exception, IFailure innerFailure) 
            : base(exception, innerFailure)
        {
        }
    }
}
