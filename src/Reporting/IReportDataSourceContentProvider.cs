using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using FendaVia.Em2s.Hierarchies;

namespace Lordetro.Em2s.Application.Reporting;

/// <summary>
/// Provides access to the time series description and data samples for a given <see cref="ReportDataSource"/>.
/// </summary>
public interface IReportDataSourceContentProvider
{
    /// <summary>
    /// Retrieves a description of the time series associated with a <see cref="ReportDataSource"/>.
    /// </summary>
    /// <param name="dataSource">The report data source to describe.</param>
    /// <param name="reportNodeView">The hierarchy node view associated with the report.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>A <see cref="ReportTimeSeriesDescription"/> object containing metadata about the time series.</returns>
    Task<ReportTimeSeriesDescription> GetDescriptionAsync(
        ReportDataSource dataSource,
        HierarchyNodeView reportNodeView,
        CancellationToken cancellationToken = default);

    /// <summary>
    /// Retrieves the data samples for a given <see cref="ReportDataSource"/> and query context.
    /// </summary>
    /// <param name="dataSource">The report data source from which to retrieve data.</param>
    /// <param name="query">The query describing the period and other constraints for data retrieval.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>A collection of <see cref="ReportTimeSeriesDataSample"/> objects representing the time series data.</returns>
    Task<IReadOnlyList<ReportTimeSeriesDataSample>> GetDataAsync(
        ReportDataSource dataSource,
        ReportContentQuery query,
        CancellationToken cancellationToken = default);
}
