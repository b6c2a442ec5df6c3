using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.MessageArea;

using System.Diagnostics.CodeAnalysis;

/// <summary>
///     Represents configuration options for enabling and customizing the Message Area notifications feature
///     in the EM2S application runtime.
/// </summary>
/// <remarks>
///     This class is used to configure behavior of the Message Area and provide the required
///     initialization context for set up.
/// </remarks>
/// <seealso cref="Em2sFeaturesExtensions.RegisterMessageAreaNotificationDefinition"/>
[ExcludeFromCodeCoverage]
public class Em2sMessageAreaFeatureOptions
{
    /// <summary>
    /// Internal so that options are created only by runtime code that owns the initialization
    /// context.
    /// </summary>
    internal Em2sMessageAreaFeatureOptions(RuntimeInitializationContext context)
    {
        Context = context;
    }

    /// <summary>
    /// Kept internal so that the registration extensions are the only way to reach the service
    /// collection.
    /// </summary>
    internal RuntimeInitializationContext Context { get; }
}
