/*
 * Collects a chart's interaction and display switches: zoom controls and their placement,
 * overview, crosshairs, tooltips, legend, axis, forecast zone, invalid data, point selection and
 * adding groups.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart;

public class ChartOptions
{
    /// <summary>
    /// Because the constructor and every setter are internal, only code in this assembly can create
    /// or change these options; elsewhere they are read only.
    /// </summary>
    internal ChartOptions()
    {
    }

    public ChartZoomControlsMode ZoomControlsMode { get; internal set; }
    public ChartZoomControlsPosition ZoomControlsPosition { get; internal set; }
    public ChartZoomControlsAlign ZoomControlsAlign { get; internal set; }
    public ChartOverviewVisibility OverviewVisibility { get; internal set; }
    public bool EnableTimeCrosshair { get; internal set; }
    public bool EnableValueCrosshair { get; internal set; }
    public bool EnableZoom { get; internal set; }
    public bool EnableTooltip { get; internal set; }
    public bool EnableTooltipRenderOutside { get; internal set; }
    public bool ShowCrosshairLabelInTimeAxis { get; internal set; }
    public bool ShowForecastZone { get; internal set; }
    public bool ShowLegend { get; internal set; }
    public bool ShowAxis { get; internal set; }
    public bool ShowInvalidData { get; internal set; }
    public bool EnablePointSelection { get; internal set; }
    public bool CanAddGroup { get; internal set; }
    /// <summary>
    /// These nullable flags can also be null, a state distinct from both true and false.
    /// </summary>
    public bool? EnableAddToCart { get; internal set; }
    public bool? EnableLegendContextInformation { get; internal set; }
    public bool? EnableChartWindow { get; internal set; }
    public bool ShowRealTimeValueInLegend { get; internal set; }
    public bool? EnableTooltipSplit { get; internal set; }
}
