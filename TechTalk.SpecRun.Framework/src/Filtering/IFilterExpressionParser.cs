/*
 * Turns a filter expression string into a FilterItem.
 */
namespace TechTalk.SpecRun.Framework.Filtering
{
    public interface IFilterExpressionParser
    {
        FilterItem Parse(string filterExpression);
    }
}
