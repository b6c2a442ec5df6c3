using System.ComponentModel.DataAnnotations;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Map;

/// <see cref="IMapContentProvider.DescribeContent"/>
public class MapContentQueryContext
{
    /// <summary>
    /// The time.
    /// </summary>
    public DateTime Time { get; set; }
    /// <summary>
    /// The hierarchy node name.
    /// </summary>
    public string HierarchyName { get; set; }
    /// <summary>
    /// Used by <see cref="IMapContentProvider"/> to identify the current hierarchy.
    /// </summary>
    public Guid HierarchyNodeId { get; set; }
}

/// <see cref="IMapContentProvider.DescribeContent"/>
public class MapContentQuery
{
    /// <summary>
    /// Describes which context is requested within the query.
    /// </summary>
    [Required]
    public MapContentQueryContext Context { get; set; }

    /// <summary>
    /// Describes the source of the map content requested (must be consumable by <see cref="IMapContentProvider"/>).
    /// </summary>
    [Required]
    public MapContentSourceBase Source { get; set; }

    /// <summary>
    /// Optional filter on the rendered content.
    /// </summary>
    public MapContentFilter? Filter { get; set; }
}

/// <summary>
/// Optional filter for restraining the rendered content.
/// </summary>
public class MapContentFilter
{
    /// <summary>
    ///  Restrain contents with IDs for which they are no layers.
    /// </summary>
    public IReadOnlyCollection<string>? LayerIds { get; set; }
}
