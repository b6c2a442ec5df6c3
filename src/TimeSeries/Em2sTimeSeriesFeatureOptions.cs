/*
 * Wraps the runtime initialization context so that only code in the same assembly can reach it
 * while configuring the time series feature.
 */
using System.Diagnostics.CodeAnalysis;
using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.TimeSeries;

[ExcludeFromCodeCoverage]
public class Em2sTimeSeriesFeatureOptions
{
    internal Em2sTimeSeriesFeatureOptions(RuntimeInitializationContext context)
    {
        Context = context;
    }

    internal RuntimeInitializationContext Context { get; }
}
