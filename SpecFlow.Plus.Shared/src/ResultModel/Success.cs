/*
 * Marks a successful outcome, and the generic form also carries the produced value in Result.
 */
namespace SpecFlow.Plus.Shared.ResultModel
{
    public class Success : ISuccess
    {
    }

    public class Success<T> : Success, ISuccess<T>
    {
        public Success(T result)
        {
            Result = result;
        }

        public T Result { get; }
    }
}
