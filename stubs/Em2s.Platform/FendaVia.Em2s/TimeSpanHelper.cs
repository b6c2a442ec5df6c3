// Stand-in for a platform helper: writes and reads TimeSpan values as ISO 8601 durations ("PT1H30M").
// Only what this project calls.
using System.Xml;

namespace FendaVia.Em2s;

public static class TimeSpanHelper
{
    /// <summary>Reads an ISO 8601 duration; null or white space gives null, another text throws a FormatException.</summary>
    public static TimeSpan? ParseFromIso8601Format(string value) =>
        string.IsNullOrWhiteSpace(value) ? null : XmlConvert.ToTimeSpan(value.Trim());

    /// <summary>Writes the value as an ISO 8601 duration.</summary>
    public static string ToStringIso8601Format(this TimeSpan value) => XmlConvert.ToString(value);
}
