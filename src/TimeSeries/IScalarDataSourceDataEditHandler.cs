using System.Threading;
using System.Threading.Tasks;
using FendaVia.Em2s.TimeSeries;

namespace Lordetro.Em2s.Application.TimeSeries;

/// <summary>
///     Provides a service responsible for handling data edition of time series for any source provider and any data source
///     instances.
/// </summary>
public interface IScalarDataSourceDataEditHandler
{
    /// <summary>
    ///     Gets the time series of the data source.
    /// </summary>
    /// <param name="dataSource">
    ///     Data source of the time series.
    /// </param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns></returns>
    Task<TimeSeriesBase<double>?> GetTimeSeriesAsync(ScalarDataSource dataSource,
        CancellationToken cancellationToken = default);

    /// <summary>
    ///     Gets user edited data.
    /// </summary>
    /// <param name="dataSource">
    ///     The data source of the time series.
    /// </param>
    /// <param name="context">The data source context.</param>
    /// <param name="query">Query to determine which data to fetch.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns></returns>
    Task<DoubleDataSamplesRange> GetDataAsync(ScalarDataSource dataSource,
            IDataSourceContext context,
            DataSourceIntervalQuery query,
            CancellationToken cancellationToken = default
        );

    /// <summary>
    ///     Gets if user has right to edit the data source.
    /// </summary>
    /// <param name="dataSource">
    ///     The data source of the time series.
    /// </param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns></returns>
    Task<bool> IsEditableAsync(ScalarDataSource dataSource, CancellationToken cancellationToken = default);

    /// <summary>
    /// Like GetTimeSeriesAsync, the result is nullable, so callers must handle a data source with
    /// no container. The container returned here is the same type that
    /// IComputeDispatcherSessionFactory.Create accepts as its optional argument.
    /// </summary>
    Task<TimeSeriesDataContainer?> GetTimeSeriesDataContainer(ScalarDataSource dataSource, CancellationToken cancellationToken = default);
}
