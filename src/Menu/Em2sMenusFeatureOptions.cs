using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.Menu;

using System.Diagnostics.CodeAnalysis;

/// <summary>
///     Represents configuration options for enabling and customizing the Menu feature
///     in the EM2S application runtime.
///     </summary>
/// <remarks>
///     This options class is used internally during the initialization phase to configure and register
///     Menus.
/// </remarks> 
/// <seealso cref="Em2sFeaturesExtensions.RegisterMenuProvider{TMenuProvider}(Em2sMenusFeatureOptions)"/>
[ExcludeFromCodeCoverage]
public class Em2sMenusFeatureOptions
{
    /// <summary>
    /// Internal so that only the runtime, which holds the initialization context, can create these
    /// options.
    /// </summary>
    internal Em2sMenusFeatureOptions(RuntimeInitializationContext context)
    {
        Context = context;
    }

    /// <summary>
    /// Gives the registration extensions access to the services and configuration without exposing
    /// them to callers.
    /// </summary>
    internal RuntimeInitializationContext Context { get; }
}
