namespace Lordetro.Em2s.Application.EntityComment;

/// <summary>
/// Represents a comments result model. Holds comments from a request and general comments information.
/// </summary>
public record EntityCommentsResultModel
{
    /// <summary>
    /// The comments in the result.
    /// </summary>
    public IReadOnlyCollection<EntityCommentModel> Comments { get; init; }

    /// <summary>
    /// The total number of comments satisfying the request criteria.
    /// </summary>
    public int TotalNumberOfComments { get; init; }

    /// <summary>
    /// The values which can be used for filtering comments
    /// </summary>
    public EntityCommentFilterValuesModel FilterValues { get; init; }
}
