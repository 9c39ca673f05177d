/*
 * Serializable test node holding its type name and the id of its value DTO; Newtonsoft.Json writes
 * the type name under the JSON key "$testNodeType".
 */
namespace TechTalk.SpecRun.Framework.Results.Dtos
{
    using Newtonsoft.Json;

    public class TestNodeDto
    {
        [JsonProperty("$testNodeType")]
        public string TestNodeClrType { get; set; }
        public int TestNodeValueDtoId { get; set; }
    }
}
