/*
 * Wraps the runtime initialization context so dashboard extension methods reach its services; only
 * this assembly can create it.
 */
using System.Diagnostics.CodeAnalysis;
using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.Dashboard;

[ExcludeFromCodeCoverage]
public class DashboardFeatureOptions
{
    internal DashboardFeatureOptions(RuntimeInitializationContext context)
    {
        Context = context;
    }

    internal RuntimeInitializationContext Context { get; }
}
