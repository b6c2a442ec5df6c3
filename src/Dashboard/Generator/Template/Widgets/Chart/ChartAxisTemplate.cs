namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;

/// <summary>
/// Represents a template for configuring a chart axis.
/// </summary>
public class ChartAxisTemplate : TemplateBase
{
    /// <summary>
    /// Gets or sets the upper bound for automatic scaling.
    /// </summary>
    public int? AutoScaleMax { get; init; }

    /// <summary>
    /// Gets or sets the lower bound for automatic scaling.
    /// </summary>
    public int? AutoScaleMin { get; init; }

    /// <summary>
    /// Gets or sets a value indicating whether automatic scaling is enabled. Dash's automatic scaling attempts to fit
    /// the range between the lowest and highest value data along an axis. This capability is best used to highlight
    /// relative or compared changes along axis.
    /// </summary>
    /// <remarks>
    /// Automatic scaling of the value axis might not always reveal the most useful data. 
    /// Read <see href="https://help.dash.enterprise.miner.sas.com/Content/02_Destinations/F3/charts.htm#AutomaticScaling">this documentation page</see> for more details.
    /// </remarks>
    public bool IsAutoScale { get; init; }

    /// <summary>
    /// Gets or sets a value indicating whether values along the axis in a continuous scale are placed in the center
    /// of each band. If false, changes the value in the range to match the lower band.
    /// </summary>
    /// <remarks>
    /// Two examples could be useful here: 
    ///
    /// For example, if the chart horizontal axis has three bands: Monday, Tuesday, and Wednesday. Suppose you want to plot the boot time measurements,
    /// one each weekday. On Monday you measure 70 seconds, Tuesday 80 seconds, and Wednesday 60 seconds.
    ///
    /// - If <see cref="IsCentered" /> is false, the boot time measurements are centered on noon between midnight and noon of that day. That is, Monday's measurement
    /// appears at about 6am and Wednesday's measurement at 6pm, aligning the measurements with Monday, Tuesday, and Wednesday.
    ///
    /// - If <see cref="IsCentered" /> is true, the boot time measurements are at either noon or midnight, half way between the lower and upper limit of the band for each day.
    /// Monday's is around midnight on Sunday evening and Wednesday's is around midnight on Wednesday evening.
    ///
    /// Another example, for one single day. If <see cref="IsCentered" /> is false, the measurement will be at lower band fo every day (e.g. at midnight for the bands Monday ... Sunday).
    /// If <see cref="IsCentered" /> is true, the measurement will be at noon (e.g. half way) for every day.
    /// </remarks>
    public bool IsCentered { get; init; }
    
    /// <summary>
    /// Gets or sets a value indicating whether logarithmic scaling is enabled. Use logarithmic scaling for time series
    /// with a highly skewed distribution. Logarithmic scaling is a type of scaling where a ratio is used to determine
    /// the size of intervals. Linear scaling is a type of scaling where all of the intervals are uniform.
    /// </summary>
    public bool IsLogarithmic { get; init; }
    
    /// <summary>
    /// Gets or sets a value indicating whether axis will be set to be reversed.
    /// </summary>
    public bool IsReversed { get; init; }

    /// <summary>
    /// Gets or sets the process by which series in charts are stacked.
    /// </summary>
    public ChartStackingTemplateType Stacking { get; init; }

    /// <summary>
    /// Gets or sets the series definition.
    /// </summary>
    public ChartSeriesTemplate[] Series { get; init; } = Array.Empty<ChartSeriesTemplate>();

    /// <summary>
    /// Gets or sets the threshold definition.
    /// </summary>
    public ChartThresholdTemplate[] Thresholds { get; init; } = Array.Empty<ChartThresholdTemplate>();

    /// <summary>
    /// Gets or sets the zone definition.
    /// </summary>
    public ChartZoneTemplate[] Zones { get; init; } = Array.Empty<ChartZoneTemplate>();

    /// <summary>
    /// Gets or sets the name of this axis definition.
    /// </summary>
    public string Name { get; init; }
}
