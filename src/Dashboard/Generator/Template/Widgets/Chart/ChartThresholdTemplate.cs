namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;

/// <summary>
///     Represents a threshold plot line
/// </summary>
public class ChartThresholdTemplate : RepeatableTemplateBase
{
    /// <summary>
    /// Colors starts empty so a threshold with no colors configured enumerates safely; LineWidth
    /// has no default and stays 0 unless set.
    /// </summary>
    public ChartThresholdTemplate()
    {
        Colors = Array.Empty<string>();
    }

    /// <summary>
    ///     Plot line color
    /// </summary>
    public string[] Colors { get; init; }

    /// <summary>
    ///     The dash style of the plot line
    /// </summary>
    public ChartDashTemplateStyle DashStyle { get; init; }

    /// <summary>
    ///     Chart plot line label
    /// </summary>
    public string? Label { get; init; }

    /// <summary>
    ///     Width in pixel used to display the plot line
    /// </summary>
    public int LineWidth { get; init; }

    /// <summary>
    ///     Position value
    /// </summary>
    public PlotLineBandPositionBase? Value { get; init; }
}
