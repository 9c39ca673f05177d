using System;
using System.Globalization;

namespace SpecFlow.Plus.Shared.Services;

public class DateTimeOutputFormatter : IOutputFormatter<DateTime>
{
    /// <summary>
    /// Prints the date part only, so any moment within one day produces the same yyyy-MM-dd text.
    /// </summary>
    public string ToString(DateTime value)
    {
        return value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); //ISO 8601, in the Gregorian calendar whatever the culture
    }
}
