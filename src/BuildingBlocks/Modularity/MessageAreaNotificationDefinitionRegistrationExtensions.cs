/*
 * Deprecated helper that adds a notification definition instance to the service collection as a
 * singleton and returns the context for chaining.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.MessageArea;

namespace Lordetro.Em2s.Application.BuildingBlocks.Modularity;

/// <summary>
/// Extension methods for <see cref="RuntimeInitializationContext"/>.
/// </summary>
public static class MessageAreaNotificationDefinitionRegistrationExtensions
{
    public const string UseMessageAreaFeatureOptionsInsteadObsoleteMessage = "This method is now accessible through the RuntimeInitializationContext.Features.Shell(options => options.ConfigureMessageArea()) options.";

    [Obsolete(UseMessageAreaFeatureOptionsInsteadObsoleteMessage)]
    public static RuntimeInitializationContext RegisterMessageAreaNotificationDefinition(
        this RuntimeInitializationContext context,
        MessageAreaNotificationDefinition definition)
    {
        ValidationHelper.IsNotNull(definition, nameof(definition));

        // Registered under MessageAreaNotificationDefinition, the parameter's static type; each
        // call adds another entry, and consumers can resolve all of them as a collection.
        context.Services.AddSingleton(definition);

        return context;
    }
}
