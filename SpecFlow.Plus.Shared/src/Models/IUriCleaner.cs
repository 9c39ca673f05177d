/*
 * Contract with two string transformations for URIs: StripSchema and ConvertSlashes.
 */
namespace SpecFlow.Plus.Shared.Models
{
    public interface IUriCleaner
    {
        string StripSchema(string uri);
        string ConvertSlashes(string actualUri);
    }
}
