/*
 * Deprecated chained helper that registers a publication web service configurator type as a
 * transient service under its interface and returns the same context.
 */
using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s.Runtime;
using FendaVia.Em2s.ServiceModel.Publication.Fluent;

namespace Lordetro.Em2s.Application.BuildingBlocks.Modularity;

/// <summary>
/// Setup extensions.
/// </summary>
public static class PublicationSetupExtensions
{
    public const string UsePublicationOptionsInsteadObsoleteMessage = "This method is now accessible through the RuntimeInitializationContext.Features.Publication() options.";

    [Obsolete(UsePublicationOptionsInsteadObsoleteMessage)]
    public static RuntimeInitializationContext AddPublicationServiceConfigurator<T>(
        this RuntimeInitializationContext context) where T : class, IPublicationWebServiceConfigurator
    {
        // Repeated calls add more registrations and do not replace earlier ones.
        context.Services.AddTransient<IPublicationWebServiceConfigurator, T>();
        return context;
    }
}
