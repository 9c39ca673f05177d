/*
 * The generic form hides IResult<T>.Result with its own covariant Result property.
 */
namespace SpecFlow.Plus.Shared.ResultModel
{
    public interface ISuccess : IResult
    {
    }

    public interface ISuccess<out T> : ISuccess, IResult<T>
    {
        new T Result { get; }
    }
}
