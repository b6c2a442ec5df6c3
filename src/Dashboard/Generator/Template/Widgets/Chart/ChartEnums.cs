/*
 * Option sets that chart widget templates use for markers, dash styles, grid lines, series types,
 * stacking, zoom controls, overview, periods and group heights.
 */
namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;

public enum ChartMarkerTemplateType
{
    None,
    Auto,
    Circle,
    Square,
    Diamond,
    Triangle,
    TriangleDown
}

public enum ChartDashTemplateStyle
{
    Solid,
    Dash,
    Dot,
}

public enum ChartGridLinesTemplateType
{
    None,
    Bands,
    Lines,
    Bandslines
}

public enum ChartSeriesTemplateType
{
    Line,
    StepLine,
    Area,
    StepArea,
    Column,
    Scatter,
    /// <summary>
    /// Heatmap is pinned at 100, which leaves a gap after Scatter, whose value is 5.
    /// </summary>
    Heatmap = 100
}

public enum ChartStackingTemplateType
{
    None,
    Normal,
    Percent
}

public enum ChartTemplateZoomControlsAlign
{
    Left,
    Center,
    Right
}

public enum ChartTemplateZoomControlsMode
{
    Normal,
    RealTime
}

public enum ChartTemplateZoomControlsPosition
{
    Top,
    Bottom,
    Hide
}

public enum ChartTemplateOverviewVisibility
{
    Hidden,
    Visible,
    ShowOnZoom,
}

/// <summary>
/// Period units run from minutes to years in increasing length, with values 0 to 5.
/// </summary>
public enum ChartPeriodTemplateType
{
    Minutes,
    Hours,
    Days,
    Weeks,
    Months,
    Years
}

/// <summary>
/// The height of a chart group; Custom uses the group's <c>CustomHeight</c>, in pixels.
/// </summary>
public enum ChartGroupHeightTemplateType
{
    Small,
    Normal,
    Large,
    Custom
}
