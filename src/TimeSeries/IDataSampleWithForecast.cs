/*
 * A data sample that can also carry a forecast, which may be null.
 */
using FendaVia.Em2s.TimeSeries;
using FendaVia.Em2s.TimeSeries.ForecastData;

namespace Lordetro.Em2s.Application.TimeSeries;

public interface IDataSampleWithForecast : IDataSample
{
    Forecast? Forecast { get; }
}
