namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;

/// <summary>
/// Represent the Chart zone.
/// </summary>
public class ChartZoneTemplate : RepeatableTemplateBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ChartZoneTemplate"/> class.
    /// </summary>
    public ChartZoneTemplate() {
        // Starts with an empty array so readers can enumerate colors without a null check when a
        // template omits them; an init-time assignment can still replace it with null.
        Colors = [];
    }
        
    /// <summary>
    /// Get/Set the color of the zone
    /// </summary>
    public string[] Colors { get; init; }
        
    /// <summary>
    /// Get/Set the label of the zone
    /// </summary>
    public string Label { get; init; }
        
    /// <summary>
    /// Get/Set the maximum of the zone
    /// </summary>
    public PlotLineBandPositionBase Max { get; init; }
        
    /// <summary>
    /// Get/Set the minimum of the zone
    /// </summary>
    public PlotLineBandPositionBase Min { get; init; }
}
