// Stand-in for a platform service: keeps the federated module bundles the modules publish, by remote name.
using System.Collections.Concurrent;
using Lordetro.Em2s.Application.Modularity.Web;

namespace FendaVia.Em2s.Runtime.Hosting;

public class InMemoryFederatedModulesManifestProvider : IFederatedModulesManifestProvider
{
    private readonly ConcurrentDictionary<string, FederatedModuleBundle> bundles = new();

    public void Register(FederatedModuleBundle bundle)
    {
        ValidationHelper.IsNotNull(bundle, nameof(bundle));
        if (!bundles.TryAdd(bundle.RemoteName, bundle))
        {
            throw new MultipleRegistrationNotAllowedException($"A bundle named '{bundle.RemoteName}' is already registered.");
        }
    }

    public IReadOnlyDictionary<string, FederatedModuleBundle> Get() => bundles;
}
