using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.MessageArea;

using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s;

/// <summary>
///     Provides extension methods for configuring message area notification features in the EM2S runtime.
/// </summary>
[ExcludeFromCodeCoverage]
public static class Em2sFeaturesExtensions
{
    /// <summary>
    ///     Registers a message area notification definition for use in the EM2S runtime.
    /// </summary>
    /// <param name="options">The <see cref="Em2sMessageAreaFeatureOptions"/> instance to configure.</param>
    /// <param name="definition">The <see cref="MessageAreaNotificationDefinition"/> to register.</param>
    /// <returns>The updated <see cref="Em2sMessageAreaFeatureOptions"/> instance.</returns>
    public static Em2sMessageAreaFeatureOptions RegisterMessageAreaNotificationDefinition(this Em2sMessageAreaFeatureOptions options, MessageAreaNotificationDefinition definition)
    {
        // Checked before registering so that a null definition fails at startup instead of being
        // added to the container.
        ValidationHelper.IsNotNull(definition, nameof(definition));

        // Each call adds another singleton of the same type, so several definitions can live side
        // by side and are resolved as a collection; nothing here rejects two definitions with the
        // same Key.
        options.Context.Services.AddSingleton(definition);

        return options;
    }
}
