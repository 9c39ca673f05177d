namespace SpecFlow.Plus.Shared.ResultModel
{
    /// <summary>
    /// Marker for a result that failed; it has no members of its own.
    /// </summary>
    public interface IFailure : IResult
    {
    }

    public interface IFailure<out T> : IFailure, IResult<T>
    {
    }
}
