namespace Lordetro.Em2s.Application.EntityComment;

/// <summary>
/// Represents an entity comment.
/// </summary>
public record EntityCommentModel
{
    /// <summary>
    /// The unique identifier of the comment.
    /// </summary>
    public Guid Id { get; init; }

    /// <summary>
    /// The category of the comment.
    /// </summary>
    public string Category { get; init; }

    /// <summary>
    /// The title of the comment.
    /// </summary>
    public string Title { get; init; }

    /// <summary>
    /// The content of the comment.
    /// </summary>
    public string Content { get; init; }

    /// <summary>
    /// The start time of the comment validity.
    /// </summary>
    public DateTime? StartTime { get; init; }

    /// <summary>
    /// The end time of the comment validity.
    /// </summary>
    public DateTime? EndTime { get; init; }

    /// <summary>
    /// The unique identifier of the entity this comment refers to.
    /// </summary>
    public Guid EntityId { get; init; }

    /// <summary>
    /// The name of the entity this comment refers to.
    /// </summary>
    public string EntityName { get; init; }

    /// <summary>
    /// The tree path of the entity this comment refers to, separated by '/'.
    /// </summary>
    public string PathToEntity { get; init; }

    /// <summary>
    /// The user name of the comment creator or null if anonymous.
    /// </summary>
    public string CreatedBy { get; init; }

    /// <summary>
    /// The time of the comment creation.
    /// </summary>
    public DateTime CreatedDate { get; init; }

    /// <summary>
    /// The name of the user that authored the last comment update or null if anonymous.
    /// </summary>
    public string LastAuthor { get; init; }

    /// <summary>
    /// The comment last modification time.
    /// </summary>
    public DateTime? ModifiedAt { get; init; }
}
