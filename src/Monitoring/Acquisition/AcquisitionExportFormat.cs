using System.Text.Json.Serialization;

namespace Lordetro.Em2s.Application.Monitoring.Acquisition;

/// <summary>
///     Represents the supported file formats for acquisitions export.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum AcquisitionExportFormat
{
    /// <summary>
    /// JsonStringEnumConverter serializes members by name, so renaming a member changes the JSON.
    /// </summary>
    Excel = 0,

    OpenOffice
}
