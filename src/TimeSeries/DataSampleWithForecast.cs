using FendaVia.Em2s.TimeSeries;
using FendaVia.Em2s.TimeSeries.ForecastData;

namespace Lordetro.Em2s.Application.TimeSeries
{
    public sealed class DataSampleWithForecast<TValue> : DataSample<TValue>, IDataSampleWithForecast, IDataSample
    {
        /// <summary>
        /// A copy of <paramref name="dataSample"/> tied to the forecast that produced it.
        /// </summary>
        public DataSampleWithForecast(Forecast forecast, DataSample<TValue> dataSample) : base(dataSample)
        {
            Forecast = forecast;
        }

        public Forecast Forecast { get; }
    }
}
