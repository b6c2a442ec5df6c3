using System.Text.Json.Serialization;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.PieChart;

/// <summary>
/// Some properties use a lowercase "timeseries" JSON name, which the consumer expects.
/// </summary>
public class PieChartWidgetConfiguration
{
    public const string WidgetTypeName = "PIE-CHART-WIDGET";

    /// <summary>
    /// Display time series
    /// </summary>
    public ICollection<PieChartSeriesConfiguration> TimeSeries { get; set; }

    /// <summary>
    /// Display this legend
    /// </summary>
    public bool DisplayLegend { get; set; }

    /// <summary>
    /// Display the legend value
    /// </summary>
    public bool DisplayLegendValue { get; set; }

    /// <summary>
    /// Display the context in the legend
    /// </summary>
    public bool DisplayContextInLegend { get; set; }
    
    /// <summary>
    /// Display the time series name
    /// </summary>
    [JsonPropertyName("displayTimeseriesName")]
    public bool DisplayTimeSeriesName { get; set; }

    /// <summary>
    /// Display the time series value
    /// </summary>
    [JsonPropertyName("displayTimeseriesValue")]
    public bool DisplayTimeSeriesValue { get; set; }

    /// <summary>
    /// Display the time series percentage
    /// </summary>
    [JsonPropertyName("displayTimeseriesPercentage")]
    public bool DisplayTimeSeriesPercentage { get; set; }

    /// <summary>
    /// Display the legend outside the donut
    /// </summary>
    public bool DisplayOutside { get; set; }

    /// <summary>
    /// Display the donut as a donut
    /// </summary>
    public bool DisplayAsDonut { get; set; }

    /// <summary>
    /// Display the total
    /// </summary>
    public bool DisplayTotal { get; set; }

    /// <summary>
    /// Configure the legend position
    /// </summary>
    public PieChartLegendPosition LegendPosition { get; set; }

    /// <summary>
    /// Configure the donut thickness
    /// </summary>
    public int RingThickness { get; set; }
}
