using System.Collections.Generic;

namespace Lordetro.Em2s.Application.Modularity.Web;

/// <summary>
/// Provides a way to register and retrieve federated module bundles within the application.
/// </summary>
public interface IFederatedModulesManifestProvider
{
    /// <summary>
    /// Registers a federated module bundle in the manifest.
    /// </summary>
    /// <param name="bundle">
    /// The <see cref="FederatedModuleBundle"/> to register. Each bundle must have a unique name.
    /// </param>
    void Register(FederatedModuleBundle bundle);

    /// <summary>
    /// Retrieves all registered federated module bundles.
    /// </summary>
    /// <returns>
    /// A dictionary containing registered federated module bundles, where the key is the module name
    /// and the value is its associated <see cref="FederatedModuleBundle"/>.
    /// </returns>
    IReadOnlyDictionary<string, FederatedModuleBundle> Get();
}
