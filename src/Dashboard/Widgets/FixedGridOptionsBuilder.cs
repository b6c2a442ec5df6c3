/*
 * Fluent builder for fixed grid options, starting with margin, column width and row height all at
 * zero; Build returns the same instance it has been changing.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets;

public class FixedGridOptionsBuilder
{
    private readonly FixedGridOptions fixedGridOptions;

    private FixedGridOptionsBuilder()
    {
        fixedGridOptions = new FixedGridOptions
        {
            Margin = 0,
            FixedColWidth = 0,
            FixedRowHeight = 0
        };
    }

    public static FixedGridOptionsBuilder FixedGridOptions => new();

    public FixedGridOptions Build()
    {
        return fixedGridOptions;
    }

    public FixedGridOptionsBuilder WithMargin(int margin)
    {
        fixedGridOptions.Margin = margin;
        return this;
    }

    /// <summary>
    /// Height goes to FixedRowHeight and width, below, to FixedColWidth; values are stored
    /// unchanged.
    /// </summary>
    public FixedGridOptionsBuilder WithRowHeight(int height)
    {
        fixedGridOptions.FixedRowHeight = height;
        return this;
    }

    public FixedGridOptionsBuilder WithColumnWidth(int width)
    {
        fixedGridOptions.FixedColWidth = width;
        return this;
    }
}
