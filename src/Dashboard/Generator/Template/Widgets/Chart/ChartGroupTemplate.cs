namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;

/// <summary>
/// Represents a template to create a chart group. This class is used to configure a dashboard page 
/// when using a ChartGroup, defining the axes within the chart group.
/// </summary>
public class ChartGroupTemplate : RepeatableTemplateBase
{
    /// <summary>
    /// Gets or sets the style of the grid lines that are aligned with the horizontal scale. The vertical grid
    /// lines connect the ticks along the horizontal scale, and so the style for horizontal lines determines how those lines appear.
    /// </summary>
    public ChartGridLinesTemplateType HorizontalGridLinesType { get; init; } = ChartGridLinesTemplateType.Bands;

    /// <summary>
    /// Gets or sets the axis template.
    /// </summary>
    public ChartAxisTemplate[] Axes { get; init; } = Array.Empty<ChartAxisTemplate>();

    /// <summary>
    /// Gets or sets the height of the chart group, in pixels.
    /// </summary>
    public int CustomHeight { get; init; }

    /// <summary>
    /// Gets or sets the height of the chart group as a factor of widget group height. If Full (value 0), chart group height
    /// is equal to widget height. Otherwise, the height is set to 50%.
    /// </summary>
    public ChartGroupHeightTemplateType HeightType { get; init; }

    /// <summary>
    /// Gets or sets the style of the grid lines that are aligned with the vertical scale. The horizontal grid lines
    /// connect the ticks along the vertical scale, and so the style for vertical lines determines how those lines appear.
    /// </summary>
    public ChartGridLinesTemplateType VerticalGridLinesType { get; init; }

    /// <summary>
    /// Gets or sets a value indicating whether the chart group will be aligned with zero. When this value is true, 
    /// the position for zero on one axis will be aligned with the position of zero on every other axis in the chart group.
    /// </summary>
    public bool IsZeroAligned { get; init; }
}
