namespace TechTalk.SpecRun.ConsoleRunner.Converters
{
    public interface IConverter<in TIn, TOut>
    {
        /// <summary>
        /// False when the value can't be converted; the result is then default.
        /// </summary>
        bool TryConvert(TIn value, out TOut result);
    }
}
