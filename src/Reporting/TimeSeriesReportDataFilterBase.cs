/*
 * Gives time series report filters pass-through defaults: each hook returns its context's query
 * unchanged, so a subclass overrides only the previous, main or next query it must alter.
 */
using FendaVia.Em2s.TimeSeries;

namespace Lordetro.Em2s.Application.Reporting;

/// <summary>
/// Base class for report filters that handle time series data.
/// </summary>
public abstract class TimeSeriesReportDataFilterBase : ReportDataFilterBase, ITimeSeriesReportDataFilter
{
    /// <inheritdoc />
    public virtual InstantTimeSeriesQuery UpdatePreviousDataQuery(UpdatePreviousDataQueryContext context)
    {
        return context.TimeSeriesRepositoryQueryToUpdate;
    }
    
    /// <inheritdoc />
    public virtual IntervalTimeSeriesQuery UpdateMainDataQuery(UpdateMainDataQueryContext context)
    {
        // The main query covers an interval, while the previous and next hooks work on instant
        // queries.
        return context.TimeSeriesRepositoryQueryToUpdate;
    }

    /// <inheritdoc />
    public virtual InstantTimeSeriesQuery UpdateNextDataQuery(UpdateGetNextDataQueryContext context)
    {
        return context.TimeSeriesRepositoryQueryToUpdate;
    }
}
