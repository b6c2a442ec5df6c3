namespace Lordetro.Em2s.Application.Web.API.Hierarchy;

/// <summary>
/// Describe an asset type.
/// </summary>
public class AssetType
{
    /// <summary>
    /// Unique identifier of the type.
    /// </summary>
    public string Id { get; set; }

    /// <summary>
    /// Internationalized name of the type.
    /// </summary>
    public string Label { get; set; }
}
