using FendaVia.Em2s.TimeSeries;
using FendaVia.Em2s.TimeSeries.ForecastData;

namespace Lordetro.Em2s.Application.TimeSeries
{
    public sealed class DataSampleWithForecast<TValue> : DataSample<TValue>, IDataSampleWithForecast, IDataSample
    {
        /// <summary>
        /// Has no setter and is never assigned here, so it stays null unless set by reflection or a
        /// serializer.
        /// </summary>
        public Forecast Forecast { get; }
    }
}
