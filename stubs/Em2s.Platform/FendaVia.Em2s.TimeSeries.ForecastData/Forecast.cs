// Stand-in for a platform type: a forecast, known by the time it was issued.
namespace FendaVia.Em2s.TimeSeries.ForecastData;

public class Forecast
{
    public Forecast(DateTime time)
    {
        Time = time;
    }

    /// <summary>When the forecast was issued.</summary>
    public DateTime Time { get; }

    public override bool Equals(object obj) => obj is Forecast other && other.Time == Time;

    public override int GetHashCode() => Time.GetHashCode();

    public override string ToString() => $"Forecast {Time:O}";
}
