using FendaVia.Em2s.TimeSeries;

namespace Lordetro.Em2s.Application.Reporting;

/// <summary>
/// Represents a specialized report data filter for time series data sources.<br/>
/// Provides methods to update queries used to retrieve different types of data
/// (first value, main period, and next value) based on the provided context.
/// </summary>
public interface ITimeSeriesReportDataFilter : IReportDataFilter
{
    /// <summary>
    /// Updates the query used to retrieve the latest known value before the start of the main reporting period.
    /// </summary>
    /// <param name="context">Context containing the time, start, end, and original query for the update.</param>
    /// <returns>The updated <see cref="InstantTimeSeriesQuery"/> for the previous data.</returns>
    InstantTimeSeriesQuery UpdatePreviousDataQuery(UpdatePreviousDataQueryContext context);

    /// <summary>
    /// Updates the query used to retrieve data within the main reporting period.
    /// </summary>
    /// <param name="context">Context containing the start and end of the main period, and the original query.</param>
    /// <returns>The updated <see cref="IntervalTimeSeriesQuery"/> for the main data.</returns>
    IntervalTimeSeriesQuery UpdateMainDataQuery(UpdateMainDataQueryContext context);

    /// <summary>
    /// Updates the query used to retrieve the first known value after the end of the main reporting period.
    /// </summary>
    /// <param name="context">Context containing the time, start, end, and original query for the update.</param>
    /// <returns>The updated <see cref="InstantTimeSeriesQuery"/> for the next data.</returns>
    InstantTimeSeriesQuery UpdateNextDataQuery(UpdateGetNextDataQueryContext context);
}
