using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;

/// <summary>
/// Represents the base class of plot line and band positions.
/// </summary>
public abstract class PlotLineBandPositionBase;
    
/// <summary>
/// Represents a plot-line/band position from a time series.
/// </summary>
public class PlotLineBandTimeSeriesPosition : PlotLineBandPositionBase
{
    /// <summary>
    /// Gets or sets the data source of the position.
    /// </summary>
    public DataSourceReferenceTemplate DataSource { get; set; }
}

/// <summary>
/// Represent a plot-line/band position that is a numeric value.
/// </summary>
public class PlotLineBandNumericPosition : PlotLineBandPositionBase
{
    /// <summary>
    /// Gets or sets the value of the position.
    /// </summary>
    public double Value { get; set; }
}
