using System.Text.Json.Serialization;

namespace Lordetro.Em2s.Application.EntityComment;

/// <summary>
///     Represents the supported export formats for entity comments.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum EntityCommentExportFormat
{
    /// <summary>
    /// JsonStringEnumConverter serializes members by name, so renaming a member changes the JSON.
    /// </summary>
    Excel = 0,

    OpenOffice
}
