/*
 * Builds a gauge widget. The private constructor runs after WidgetBuilder's, tags the widget with
 * the gauge type name and sets it to one row high. It then attaches a GaugeWidgetConfiguration
 * with the label on top, label value and ticks shown, range thickness 20 and an empty range list.
 * Each With method changes that configuration and returns the builder for chaining.
 */
using Lordetro.Em2s.Application.TimeSeries;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.Gauge;

public class GaugeWidgetBuilder : WidgetBuilder
{
    private GaugeWidgetBuilder()
    {
        Widget.WidgetTypeName = GaugeWidgetConfiguration.WidgetTypeName;
        // Overrides WidgetBuilder's default of two rows; the column count stays at 2.
        Widget.GridPosition.Rows = 1;
        var configuration = new GaugeWidgetConfiguration
        {
            LabelPosition = GaugeWidgetLabelPosition.Top,
            DisplayLabelValue = true,
            DisplayTicks = true,
            RangeThickness = 20,
            Ranges = new List<RangeSettings>()
        };
        Widget.Configuration = configuration;
    }

    public static GaugeWidgetBuilder GaugeWidget => new();

    /// <summary>
    /// Relies on the constructor having stored a GaugeWidgetConfiguration; the cast throws if
    /// Configuration holds another type.
    /// </summary>
    private GaugeWidgetConfiguration WidgetConfiguration => (GaugeWidgetConfiguration)Widget.Configuration!;

    public GaugeWidgetBuilder WithDisplayLabel(bool displayLabel = true)
    {
        WidgetConfiguration.DisplayLabelValue = displayLabel;
        return this;
    }

    public GaugeWidgetBuilder WithDisplayTicks(bool displayTicks = true)
    {
        WidgetConfiguration.DisplayTicks = displayTicks;
        return this;
    }

    public GaugeWidgetBuilder WithRangeThickness(int rangeThickness)
    {
        WidgetConfiguration.RangeThickness = rangeThickness;
        return this;
    }

    public GaugeWidgetBuilder WithLabelPosition(GaugeWidgetLabelPosition labelPosition)
    {
        WidgetConfiguration.LabelPosition = labelPosition;
        return this;
    }

    public GaugeWidgetBuilder WithDataSource(ScalarDataSource dataSource)
    {
        WidgetConfiguration.DataSource = dataSource;
        return this;
    }

    public GaugeWidgetBuilder WithTimeSeriesName(string timeSeriesName)
    {
        WidgetConfiguration.TimeSeriesName = timeSeriesName;
        return this;
    }

    /// <summary>
    /// Appends one range per call, so call it once for each range.
    /// </summary>
    public GaugeWidgetBuilder WithRange(RangeSettings range)
    {
        WidgetConfiguration.Ranges.Add(range);
        return this;
    }
}
