/*
 * Describes one group within a chart: its series, vertical axes, value plot bands and lines, with
 * sizing, gridline and zero alignment settings. The collections stay null unless something creates
 * them, as ChartGroupBuilder does.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart;

public class ChartGroupConfiguration
{
    public ChartGroupSizeType GroupSizeType { get; set; }

    public ChartGroupHeightType GroupHeight { get; set; }
    
    public ChartGroupHeightFillModeType GroupHeightFillMode { get; set; }

    public ChartGridLinesType HorizontalGridLines { get; set; }

    public bool IsZerosAlignment { get; set; }

    public int? PixelGroupHeight { get; set; }
    
    public int? PercentageGroupHeight { get; set; }

    public ICollection<ChartSeriesConfiguration> Series { get; set; }

    public string Title { get; set; }

    public ICollection<ChartValuePlotBand> ValuePlotBands { get; set; }

    public ICollection<ChartValuePlotLine> ValuePlotLines { get; set; }

    public ICollection<ChartVerticalAxisConfiguration> VerticalAxis { get; set; }

    public ChartGridLinesType VerticalGridLines { get; set; }
}
