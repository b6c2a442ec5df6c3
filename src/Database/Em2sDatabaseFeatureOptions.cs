using System.Diagnostics.CodeAnalysis;
using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.Database;

/// <summary>
/// Em2s configuration options for the Database.
/// </summary>
public class Em2sDatabaseFeatureOptions
{
    /// <summary>
    /// The constructor is internal, so only this assembly wraps the runtime context in these
    /// options.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal Em2sDatabaseFeatureOptions(RuntimeInitializationContext context)
        => Context = context;

    internal RuntimeInitializationContext Context { get; }
}
