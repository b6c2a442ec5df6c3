using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.Map;

using System.Diagnostics.CodeAnalysis;

/// <summary>
///     Represents configuration options for enabling and customizing the Map feature
///     in the EM2S application runtime.
///     </summary>
/// <remarks>
///     This class is used to configure behavior of the Map and provide the required
///     initialization context for set up.
///     It is instantiated internally during the map feature registration process.
/// </remarks>
/// <seealso cref="Em2sFeaturesExtensions.Map(Em2sFeatures, Action{Em2sMapFeatureOptions}?)" />
[ExcludeFromCodeCoverage]
public class Em2sMapFeatureOptions
{
    /// <summary>
    /// Internal so that options can only be obtained through the Map feature call, which supplies
    /// the context.
    /// </summary>
    internal Em2sMapFeatureOptions(RuntimeInitializationContext context)
    {
        Context = context;
    }

    /// <summary>
    /// Only the extension methods in this assembly reach the service collection through this
    /// property.
    /// </summary>
    internal RuntimeInitializationContext Context { get; }
}
