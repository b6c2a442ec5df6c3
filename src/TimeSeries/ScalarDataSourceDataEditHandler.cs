/*
 * Base edit handler bound to one ScalarDataSource subtype. Each public method takes the base type
 * from the non-generic interface and casts it to TScalarDataSource. It then calls the matching
 * protected overload that subclasses implement. The cast throws InvalidCastException when a
 * non-null source of another type is passed.
 */
using FendaVia.Em2s.TimeSeries;

namespace Lordetro.Em2s.Application.TimeSeries;

public abstract class ScalarDataSourceDataEditHandler<TScalarDataSource> : IScalarDataSourceDataEditHandler 
    where TScalarDataSource : ScalarDataSource
{
    public Task<DoubleDataSamplesRange> GetDataAsync(ScalarDataSource dataSource, IDataSourceContext context,  DataSourceIntervalQuery query, CancellationToken cancellationToken = default)
    {
        // Overload resolution picks the protected method here because the cast argument is
        // TScalarDataSource, a better match than ScalarDataSource.
        return GetDataAsync((TScalarDataSource)dataSource, context, query, cancellationToken);
    }

    public Task<TimeSeriesBase<double>?> GetTimeSeriesAsync(ScalarDataSource dataSource, CancellationToken cancellationToken = default)
    {
        return GetTimeSeriesAsync((TScalarDataSource)dataSource, cancellationToken);
    }

    public Task<bool> IsEditableAsync(ScalarDataSource dataSource, CancellationToken cancellationToken = default)
    {
        return IsEditableAsync((TScalarDataSource)dataSource, cancellationToken);
    }

    public Task<TimeSeriesDataContainer?> GetTimeSeriesDataContainer(ScalarDataSource dataSource, CancellationToken cancellationToken = default)
    {
        return GetTimeSeriesDataContainer((TScalarDataSource)dataSource, cancellationToken);
    }

    protected abstract Task<DoubleDataSamplesRange> GetDataAsync(TScalarDataSource dataSource, IDataSourceContext context, DataSourceIntervalQuery query, CancellationToken cancellationToken = default);
    protected abstract Task<TimeSeriesBase<double>?> GetTimeSeriesAsync(TScalarDataSource dataSource, CancellationToken cancellationToken = default);
    protected abstract Task<bool> IsEditableAsync(TScalarDataSource dataSource, CancellationToken cancellationToken = default);

    /// <summary>
    /// Returns a completed task holding null unless a subclass overrides it, so handlers without a
    /// data container need not implement it.
    /// </summary>
    protected virtual Task<TimeSeriesDataContainer?> GetTimeSeriesDataContainer(TScalarDataSource dataSource, CancellationToken cancellationToken = default)
    {
        return Task.FromResult((TimeSeriesDataContainer?)null);
    }
}
