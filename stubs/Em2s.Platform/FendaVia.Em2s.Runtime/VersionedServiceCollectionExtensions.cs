// Stand-in for a platform helper: registers a service living as long as the running configuration
// version. The stand-in host runs a single version, so the service lives as long as the application.
using Microsoft.Extensions.DependencyInjection;

namespace FendaVia.Em2s.Runtime;

public static class VersionedServiceCollectionExtensions
{
    public static IServiceCollection AddVersioned<TService, TImplementation>(this IServiceCollection services)
        where TService : class
        where TImplementation : class, TService =>
        services.AddSingleton<TService, TImplementation>();
}
