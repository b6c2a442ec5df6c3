namespace Lordetro.Em2s.Application.AssetConnector;

/// <summary>
/// Structure made to hold the context passed to asset connector implementations.
/// </summary>
public class AssetConnectorProviderContext
{
    /// <summary>
    /// Gets or sets the service provider.
    /// </summary>
    public IServiceProvider ServiceProvider { get; init; }

    /// <summary>
    /// Gets or sets the asset connector file content in bytes.
    /// </summary>
    public byte[] AssetConnectorFileContent { get; init; }
}
