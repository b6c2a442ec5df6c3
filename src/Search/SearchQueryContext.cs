namespace Lordetro.Em2s.Application.Search;

/// <summary>
/// Narrows a search to one source and a hierarchy node at a given time.
/// </summary>
public class SearchQueryContext
{
    /// <summary>
    /// Gets the identifier of the search source
    /// </summary>
    public string Source { get; init; }

    /// <summary>
    /// The identifier of the hierarchy.
    /// </summary>
    public string HierarchyName { get; init; }

    /// <summary>
    /// The identifier of the nominal hierarchy node.
    /// </summary>
    public string HierarchyNodeId { get; init; }

    /// <summary>
    /// The time for to consider for hierarchy.
    /// </summary>
    public DateTime Time { get; init; }
}
