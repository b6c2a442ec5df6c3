namespace Lordetro.Em2s.Application.DataSources;

using System.Diagnostics.CodeAnalysis;
using FendaVia.Em2s.Runtime;

/// <summary>
/// The constructor and Context are internal, so only this assembly can create the options or reach
/// the service collection.
/// </summary>
[ExcludeFromCodeCoverage]
public class Em2sDataSourcesFeatureOptions
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Em2sDataSourcesFeatureOptions"/> class.
    /// </summary>
    /// <param name="context"> The Em2s runtime initialization context. </param>
    internal Em2sDataSourcesFeatureOptions(RuntimeInitializationContext context)
    {
        this.Context = context;
    }

    internal RuntimeInitializationContext Context { get; }
}
