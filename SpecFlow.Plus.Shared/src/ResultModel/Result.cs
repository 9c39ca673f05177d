/*
 * Factory methods that build success and failure values, untyped in Result and typed in Result<T>.
 * The argument picks the failure shape: text, exception, text or exception wrapping an inner
 * failure, or several exceptions. Each call returns a new instance exposed only through its
 * interface, so callers test outcomes by interface type.
 */
using System;

namespace SpecFlow.Plus.Shared.ResultModel
{
    public static class Result
    {
        public static ISuccess Success()
        {
            return new Success();
        }

        public static IFailure Failure(string description)
        {
            return new Failure(description);
        }

        public static IFailure Failure(Exception exception)
        {
            return new ExceptionFailure(exception);
        }

        public static IFailure Failure(string description, IFailure innerFailure)
        {
            return new WrappedFailure(description, innerFailure);
        }

        public static IFailure Failure(Exception exception, IFailure innerFailure)
        {
            return new WrappedExceptionFailure(exception, innerFailure);
        }

        /// <summary>
        /// The exceptions are combined into one AggregateException. Overload resolution prefers the
        /// single-Exception overload over the params form, so the result is an ExceptionFailure.
        /// Called with no arguments, the aggregate holds zero inner exceptions.
        /// </summary>
        public static IFailure Failure(params Exception[] exceptions)
        {
            return Failure(new AggregateException(exceptions));
        }
    }

    public static class Result<T>
    {
        public static ISuccess<T> Success(T value)
        {
            return new Success<T>(value);
        }

        public static IFailure<T> Failure(string description)
        {
            return new Failure<T>(description);
        }

        public static IFailure<T> Failure(Exception exception)
        {
            return new ExceptionFailure<T>(exception);
        }

        public static IFailure<T> Failure(string description, IFailure innerFailure)
        {
            return new WrappedFailure<T>(description, innerFailure);
        }

        public static IFailure<T> Failure(Exception exception, IFailure innerFailure)
        {
            return new WrappedExceptionFailure<T>(exception, innerFailure);
        }

        public static IFailure<T> Failure(params Exception[] exceptions)
        {
            // This combines exceptions the same way as the untyped version, but it resolves to the
            // typed overload, so the result is an ExceptionFailure<T>.
            return Failure(new AggregateException(exceptions));
        }
    }
}
