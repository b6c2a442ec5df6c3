namespace Lordetro.Em2s.Application.TimeSeries;

/// <summary>
///     Represents the kind of samples requested from the backend, mapping to the same concepts as
///     <see cref="FendaVia.Em2s.TimeSeries.TimeSeriesKind" />.
///     When left unset (null in the query), the backend uses the time series' natural kind (observed for scalar time
///     series, forecast for forecast time series).
/// </summary>
public enum DataSamplesType
{
    /// <summary>
    ///     Observed samples.
    /// </summary>
    Observed,

    /// <summary>
    ///     Forecast samples. For scalar time series, these are samples produced by a forecaster computation.
    /// </summary>
    Forecast,

    /// <summary>
    ///     Only applicable to scalar time series. "Best" samples, meaning observed samples where an observed sample is
    ///     available, otherwise forecast samples.
    /// </summary>
    Best,

    /// <summary>
    ///     Raw samples.
    /// </summary>
    Raw
}
