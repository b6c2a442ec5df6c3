namespace Lordetro.Em2s.Application.Web.API.Hierarchy;

/// <summary>
/// Describe an asset attribute (internal property bound to an data asset type).
/// </summary>
public class AssetAttribute
{
    /// <summary>
    /// Unique identifier of the attribute bound to a datasource type.
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// Internationalized label of the attribute.
    /// </summary>
    public string Label { get; set; }
}
