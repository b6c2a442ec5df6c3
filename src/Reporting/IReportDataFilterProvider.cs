using System.Collections.Generic;

namespace Lordetro.Em2s.Application.Reporting;

/// <summary>
/// Provides a collection of available report data filters for a given query context.<br/>
/// This service is used to determine which filters can be applied to reporting data sources
/// based on the provided <see cref="ReportDataFilterQuery"/>.
/// </summary>
public interface IReportDataFilterProvider
{
    /// <summary>
    /// Retrieves all report data filters available for the specified query context.
    /// </summary>
    /// <param name="query">The query describing the report context.</param>
    /// <returns>
    /// A collection of <see cref="IReportDataFilter"/> instances that can be applied to the specified report context.
    /// </returns>
    IReadOnlyCollection<IReportDataFilter> GetFilters(ReportDataFilterQuery query);
}
