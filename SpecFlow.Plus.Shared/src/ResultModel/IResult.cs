namespace SpecFlow.Plus.Shared.ResultModel
{
    /// <summary>
    /// Marker base for results. The generic form's out T lets an IResult&lt;Derived&gt; be used as
    /// an IResult&lt;Base&gt;.
    /// </summary>
    public interface IResult
    {
    }

    public interface IResult<out T> : IResult
    {
    }
}
