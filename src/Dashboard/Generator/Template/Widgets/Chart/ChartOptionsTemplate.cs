namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;

/// <summary>
///     Represents chart options
/// </summary>
public class ChartOptionsTemplate
{
    /// <summary>
    ///     Allow display a window in the widget chart
    /// </summary>
    public bool EnableChartWindow { get; init; }

    /// <summary>
    ///     Enables a crosshair to actuator time axis hoover movements
    /// </summary>
    public bool EnableTimeCrosshair { get; init; }

    /// <summary>
    ///     Enables tooltips showing hover data at location
    /// </summary>
    public bool EnableTooltip { get; init; }

    /// <summary>
    ///     Enables a crosshair to actuator value axis hoover movements
    /// </summary>
    public bool EnableValueCrosshair { get; init; }

    /// <summary>
    ///     Enables zoom possibilities in widget charts
    /// </summary>
    public bool EnableZoom { get; init; }

    /// <summary>
    ///     Allow disabling the overview window
    /// </summary>
    public ChartTemplateOverviewVisibility OverviewVisibility { get; init; }

    /// <summary>
    ///     Shows series axis
    /// </summary>
    public bool ShowAxis { get; init; }

    /// <summary>
    ///     Shows series X value token in vertical X-axis crosshair
    /// </summary>
    public bool ShowCrosshairLabelInTimeAxis { get; init; }

    /// <summary>
    ///     Shows date gaps
    /// </summary>
    public bool ShowInvalidData { get; init; }

    /// <summary>
    ///     Shows the legend
    /// </summary>
    public bool ShowLegend { get; init; }

    /// <summary>
    ///     Enables the context information in the legend
    /// </summary>
    public bool EnableLegendContextInformation { get; init; }

    /// <summary>
    ///     Shows the real time value in the legend
    /// </summary>
    public bool ShowRealTimeValueInLegend { get; init; }

    /// <summary>
    ///     Determines the alignment of zoom controls
    /// </summary>
    public ChartTemplateZoomControlsAlign ZoomControlsAlign { get; init; }

    /// <summary>
    ///     Allow disabling the zoom controls
    /// </summary>
    public ChartTemplateZoomControlsMode ZoomControlsMode { get; init; }

    /// <summary>
    ///     Determines the position of zoom controls
    /// </summary>
    public ChartTemplateZoomControlsPosition ZoomControlsPosition { get; init; }
}
