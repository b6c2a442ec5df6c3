/*
 * Builds a ChartGroupConfiguration fluently. The private constructor gives each of the four
 * collections an empty list and sets default layout, gridline and alignment values. After that,
 * each Add or With call changes the same instance and returns the builder for chaining. Builders
 * come only from the ChartGroup property, which creates a new one on each read. Build, inherited
 * from the base, returns that same instance, so calls made on the builder after Build still change
 * the group already built.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart;

public class ChartGroupBuilder : WidgetBaseBuilder<ChartGroupConfiguration>
{
    private ChartGroupBuilder()
    {
        // The lists are created here so that the Add methods and HasAnySeries can call Add and Any
        // without null checks.
        Widget.ValuePlotBands = new List<ChartValuePlotBand>();
        Widget.ValuePlotLines = new List<ChartValuePlotLine>();
        Widget.Series = new List<ChartSeriesConfiguration>();
        Widget.VerticalAxis = new List<ChartVerticalAxisConfiguration>();

        // The defaults are Normal height with Fill sizing, which WithGroupHeight switches to
        // Fixed.
        Widget.GroupHeight = ChartGroupHeightType.Normal;
        Widget.GroupSizeType = ChartGroupSizeType.Fill;
        Widget.GroupHeightFillMode = ChartGroupHeightFillModeType.Auto;
        Widget.VerticalGridLines = ChartGridLinesType.None;
        Widget.HorizontalGridLines = ChartGridLinesType.Bands;
        Widget.IsZerosAlignment = false;
    }

    public static ChartGroupBuilder ChartGroup => new();

    /// <summary>
    /// Appends in argument order and keeps duplicates; a call with no arguments leaves Series
    /// unchanged.
    /// </summary>
    public ChartGroupBuilder AddSeries(params ChartSeriesConfiguration[] series)
    {
        foreach (var serie in series)
            Widget.Series.Add(serie);
        return this;
    }

    public ChartGroupBuilder AddValuePlotBands(params ChartValuePlotBand[] valuePlotBands)
    {
        foreach (var valuePlotBand in valuePlotBands)
            Widget.ValuePlotBands.Add(valuePlotBand);
        return this;
    }

    public ChartGroupBuilder AddValuePlotLines(params ChartValuePlotLine[] valuePlotLines)
    {
        foreach (var valuePlotLine in valuePlotLines)
            Widget.ValuePlotLines.Add(valuePlotLine);
        return this;
    }

    public ChartGroupBuilder AddVerticalAxis(params ChartVerticalAxisConfiguration[] verticalAxes)
    {
        foreach (var verticalAxis in verticalAxes)
            Widget.VerticalAxis.Add(verticalAxis);
        return this;
    }

    public bool HasAnySeries()
    {
        return Widget.Series.Any();
    }

    /// <summary>
    /// Setting a height also forces GroupSizeType to Fixed, replacing the Fill default, and no
    /// method here sets it back to Fill.
    /// </summary>
    public ChartGroupBuilder WithGroupHeight(ChartGroupHeightType groupHeight)
    {
        Widget.GroupHeight = groupHeight;
        Widget.GroupSizeType = ChartGroupSizeType.Fixed;
        return this;
    }

    public ChartGroupBuilder WithHorizontalGridLines(ChartGridLinesType horizontalGridLines)
    {
        Widget.HorizontalGridLines = horizontalGridLines;
        return this;
    }

    public ChartGroupBuilder WithIsZerosAlignment(bool isZerosAlignment = true)
    {
        Widget.IsZerosAlignment = isZerosAlignment;
        return this;
    }

    /// <summary>
    /// Unlike WithGroupHeight, this leaves GroupSizeType untouched; passing null clears a pixel
    /// height set earlier.
    /// </summary>
    public ChartGroupBuilder WithPixelGroupHeight(int? pixelGroupHeight)
    {
        Widget.PixelGroupHeight = pixelGroupHeight;
        return this;
    }

    public ChartGroupBuilder WithTitle(string title)
    {
        Widget.Title = title;
        return this;
    }

    public ChartGroupBuilder WithVerticalGridLines(ChartGridLinesType verticalGridLines)
    {
        Widget.VerticalGridLines = verticalGridLines;
        return this;
    }
}
