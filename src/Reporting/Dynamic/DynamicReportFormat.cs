using System.Text.Json.Serialization;

namespace Lordetro.Em2s.Application.Reporting.Dynamic;

/// <summary>
///     Represents the supported dynamic report formats.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum DynamicReportFormat
{
    /// <summary>
    /// Serialized by name through JsonStringEnumConverter. Pdf is zero and the default.
    /// </summary>
    Pdf = 0,

    Word
}
