using System.Runtime.Serialization;
using Lordetro.Em2s.Configuration.Services;

namespace Lordetro.Em2s.Application.AssetConnector;

/// <summary>
/// An abstract generic class made to facilitate and being a base asset connector providers.
/// </summary>
[DataContract(Namespace = "http://schemas.lordetro.com/em2s/application/1.0.0")]
public abstract class AssetConnectorProviderBase
{
    /// <summary>
    /// Used by the asset connector providers to synchronize assets according to the received context.
    /// </summary>
    public abstract Task<AssetProviderSynchronizationResult> SynchronizeAsync(AssetConnectorProviderContext context);
}
