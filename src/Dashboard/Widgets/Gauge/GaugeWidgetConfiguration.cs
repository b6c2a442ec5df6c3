using System.Text.Json.Serialization;
using Lordetro.Em2s.Application.TimeSeries;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.Gauge;

public class GaugeWidgetConfiguration
{
    public const string WidgetTypeName = "GAUGE-WIDGET";

    /// <summary>
    /// Configure ranges option (from, to and color)
    /// </summary>
    public ICollection<RangeSettings> Ranges { get; set; }

    /// <summary>
    /// Display label value
    /// </summary>
    public bool DisplayLabelValue { get; set; }

    /// <summary>
    /// Display ticks on the range
    /// </summary>
    public bool DisplayTicks { get; set; }

    /// <summary>
    /// Thickness to the range
    /// </summary>
    public int RangeThickness { get; set; }

    /// <summary>
    /// The label position
    /// </summary>
    [JsonPropertyName("lblPosition")]
    public GaugeWidgetLabelPosition LabelPosition { get; set; }

    /// <summary>
    /// The data source to show
    /// </summary>
    public ScalarDataSource DataSource { get; set; }
    
    /// <summary>
    /// TimeSeries name
    /// </summary>
    public string TimeSeriesName { get; set; }
}

/// <summary>
/// One colored band of a gauge running from From to To, in whole numbers.
/// </summary>
public class RangeSettings
{
    /// <summary>
    /// HEX color
    /// </summary>
    public string Color { get; set; }

    /// <summary>
    /// From this value
    /// </summary>
    public int From { get; set; }

    /// <summary>
    /// To this value
    /// </summary>
    public int To { get; set; }
}
