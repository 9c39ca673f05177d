#nullable enable
using System;
using TechTalk.SpecRun.ConsoleRunner.ProgramParameters;

namespace TechTalk.SpecRun.ConsoleRunner.Converters
{
    /// <summary>
    /// Reads a tool integration by its name, ignoring case; a missing value is no integration.
    /// </summary>
    public class ToolIntegrationConverter : IConverter<string?, ToolIntegration>
    {
        public bool TryConvert(string? value, out ToolIntegration result)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                result = ToolIntegration.No;
                return true;
            }

            return Enum.TryParse(value.Trim(), true, out result) && Enum.IsDefined(typeof(ToolIntegration), result);
        }
    }
}
