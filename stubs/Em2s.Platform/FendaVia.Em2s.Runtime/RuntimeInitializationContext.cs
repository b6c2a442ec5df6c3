// Stand-in for a platform type: what a module gets at initialisation. The Register* calls record what
// they are given for the host; only what this project calls.
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace FendaVia.Em2s.Runtime;

public partial class RuntimeInitializationContext
{
    public RuntimeInitializationContext(IServiceCollection services, IConfiguration configuration)
    {
        Services = services;
        Configuration = configuration;
        Features = new Em2sFeatures(this);
    }

    public IServiceCollection Services { get; }

    public IConfiguration Configuration { get; }

    public Em2sFeatures Features { get; }

    /// <summary>The object types registered to the platform's object model.</summary>
    public List<Type> RegisteredObjects { get; } = new();

    public void RegisterObject(Type objectType)
    {
        ValidationHelper.IsNotNull(objectType, nameof(objectType));
        if (!RegisteredObjects.Contains(objectType))
        {
            RegisteredObjects.Add(objectType);
        }
    }
}
