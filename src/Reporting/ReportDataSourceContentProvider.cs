/*
 * Adapts the non-generic IReportDataSourceContentProvider interface to a typed base. Each public
 * method casts the incoming ReportDataSource to TReportDataSource and forwards it to the matching
 * protected abstract overload, so a subclass implements only the typed pair.
 */
using FendaVia.Em2s.Hierarchies;

namespace Lordetro.Em2s.Application.Reporting;

public abstract class ReportDataSourceContentProvider<TReportDataSource> : IReportDataSourceContentProvider
    where TReportDataSource : ReportDataSource
{
    protected abstract Task<ReportTimeSeriesDescription> GetDescriptionAsync(TReportDataSource dataSource,
        HierarchyNodeView reportNodeView, CancellationToken cancellationToken = default);

    /// <summary>
    /// A non-null data source of another subtype makes the cast throw InvalidCastException, so each
    /// source must reach the provider for its own type.
    /// </summary>
    public Task<ReportTimeSeriesDescription> GetDescriptionAsync(ReportDataSource dataSource,
        HierarchyNodeView reportNodeView, CancellationToken cancellationToken = default)
        => GetDescriptionAsync((TReportDataSource)dataSource, reportNodeView, cancellationToken);

    protected abstract Task<IReadOnlyList<ReportTimeSeriesDataSample>> GetDataAsync(TReportDataSource dataSource,
        ReportContentQuery query, CancellationToken cancellationToken = default);

    public Task<IReadOnlyList<ReportTimeSeriesDataSample>> GetDataAsync(ReportDataSource dataSource,
        ReportContentQuery query, CancellationToken cancellationToken = default)
        => GetDataAsync((TReportDataSource)dataSource, query, cancellationToken);
}
