namespace Lordetro.Em2s.Application.EntityComment;

/// <summary>
/// Represents the available filter values for entity comments.
/// </summary>
public record EntityCommentFilterValuesModel
{
    /// <summary>
    /// The list of available categories for filtering.
    /// </summary>
    public IReadOnlyCollection<string> Categories { get; init; }

    /// <summary>
    /// The list of available entities for filtering.
    /// </summary>
    public IReadOnlyCollection<Guid> EntitiesIds { get; init; }

    /// <summary>
    /// The list of creators who can be used for filtering.
    /// </summary>
    public IReadOnlyCollection<string> Creators { get; init; }

    /// <summary>
    /// The list of last authors who can be used for filtering.
    /// </summary>
    public IReadOnlyCollection<string> LastAuthors { get; init; }
}
