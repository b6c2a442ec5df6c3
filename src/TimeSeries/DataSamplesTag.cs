namespace Lordetro.Em2s.Application.TimeSeries;

/// <summary>
///     Specifies optional operations that customize the behavior of time-series data-sample queries.
///     These tags are carried inside <see cref="DataSourceIntervalQuery" /> via
///     <see cref="FendaVia.Em2s.TimeSeries.TimeSeriesDataSampleQuery" /> and read by TSEP implementations that understand
///     them.
/// </summary>
public enum DataSamplesTag
{
    /// <summary>
    ///     Requests that the returned data is separated into edited data samples (user-entered) and backend-computed results,
    ///     returned in <see cref="DoubleDataSamplesRange.UserInputData" /> and
    ///     <see cref="DoubleDataSamplesRange.BackendComputedData" />, respectively.
    /// </summary>
    UserInput
}
