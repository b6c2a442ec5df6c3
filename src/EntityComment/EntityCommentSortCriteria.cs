namespace Lordetro.Em2s.Application.EntityComment;

/// <summary>
/// Represents a comment sorting criteria.
/// </summary>
public record EntityCommentSortCriteria
{
    /// <summary>
    /// The field used for sorting.
    /// </summary>
    public EntityCommentSortField Field { get; init; }

    /// <summary>
    /// Whether the sorting is ascending. Descending if false.
    /// </summary>
    public bool Ascending { get; init; }
}
