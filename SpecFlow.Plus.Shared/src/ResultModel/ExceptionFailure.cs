/*
 * Represents a failure that carries an exception, and ToString shows the exception's own text. The
 * generic subclass only adds the typed failure interface, so it can be returned where a typed
 * result is expected.
 */
namespace SpecFlow.Plus.Shared.ResultModel
{
    public class ExceptionFailure : IFailure
    {
        public ExceptionFailure(System.Exception exception)
        {
            // A null exception throws at once, so ToString never has to guard against a missing
            // exception.
            Exception = exception ?? throw new System.ArgumentNullException("exception");
        }

        public System.Exception Exception { get; }

        public override string ToString()
        {
            return Exception.ToString();
        }
    }

    public class ExceptionFailure<T> : ExceptionFailure, IFailure<T>
    {
        public ExceptionFailure(System.Exception exception)
            : base(exception)
        {
                
        }
    }
}
