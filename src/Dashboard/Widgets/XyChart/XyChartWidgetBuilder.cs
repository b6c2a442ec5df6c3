/*
 * Builds an XY chart widget. It sets the type name and a configuration with a one-hour observed
 * horizon, then lets callers set the X axis, append Y axes, and replace the horizon with one
 * computed from a period.
 */
using Lordetro.Em2s.Application.Dashboard.Widgets.Chart;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.XyChart;

public class XyChartWidgetBuilder : WidgetBuilder
{
    /// <summary>
    /// 3600 seconds, one hour, which applies until WithObservedHorizonSeconds is called.
    /// </summary>
    private const int DefaultObservedHorizonSeconds = 3600;

    private XyChartWidgetBuilder()
    {
        Widget.WidgetTypeName = XyChartWidgetConfiguration.WidgetTypeName;
        var configuration = new XyChartWidgetConfiguration
        {
            ObservedHorizonSeconds = DefaultObservedHorizonSeconds
        };
        Widget.Configuration = configuration;
    }

    public static XyChartWidgetBuilder XyChartWidget => new();

    /// <summary>
    /// Replaces any earlier X axis, whereas WithYAxis only appends.
    /// </summary>
    public XyChartWidgetBuilder WithXAxis(XyAxis xAxis)
    {
        ((XyChartWidgetConfiguration)Widget.Configuration!).X = xAxis;
        return this;
    }

    public XyChartWidgetBuilder WithYAxis(params XyAxis[] yAxis)
    {
        foreach (var axis in yAxis)
            ((XyChartWidgetConfiguration)Widget.Configuration!).Y.Add(axis);
        return this;
    }

    public XyChartWidgetBuilder WithObservedHorizonSeconds(ChartPeriodType periodType, int periodDuration)
    {
        ((XyChartWidgetConfiguration)Widget.Configuration!).ObservedHorizonSeconds =
            WidgetExtensions.CalculateTimeInSeconds(periodType, periodDuration);
        return this;
    }
}
