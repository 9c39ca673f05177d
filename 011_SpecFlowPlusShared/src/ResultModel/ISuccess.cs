namespace SpecFlow.Plus.Shared.ResultModel
{
    /// <summary>
    /// The new Result hides the base member to give the typed value.
    /// </summary>
    public interface ISuccess<out T> : ISuccess, IResult<T>
    {
        new T Result { get; }
    }
}
