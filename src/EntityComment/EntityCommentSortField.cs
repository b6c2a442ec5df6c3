using System.Text.Json.Serialization;

namespace Lordetro.Em2s.Application.EntityComment;

/// <summary>
///     Represents the supported sort fields for entity comments.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum EntityCommentSortField
{
    // Comment fields
    Category = 0,
    Title,
    Content,

    // Entity fields
    Path,
    /// <summary>
    /// Names travel as JSON strings, so renaming a member changes what clients must send.
    /// </summary>
    Name,
    StartTime,
    EndTime,
    CreatedBy,
    CreatedDate,
    LastAuthor,
    ModifiedAt,
    Id
}
