/*
 * Holds the runtime initialization context for the time series feature; the internal constructor
 * and property limit creating and reading it to this assembly.
 */
using System.Diagnostics.CodeAnalysis;
using FendaVia.Em2s.Runtime;
namespace Lordetro.Em2s.Application.TimeSeries
{
    [ExcludeFromCodeCoverage]
    public class TimeSeriesFeatureOptions
    {
        internal TimeSeriesFeatureOptions(RuntimeInitializationContext context)
        {
            Context = context;
        }

        internal RuntimeInitializationContext Context { get; }
    }
}
