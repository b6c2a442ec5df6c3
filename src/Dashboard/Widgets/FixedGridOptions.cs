/*
 * Grid options for the "fixed" grid type, whose column width and row height start at zero.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets;

public class FixedGridOptions : GridOptionsBase
{
    public FixedGridOptions()
    {
        GridType = "fixed";
    }

    public int FixedColWidth { get; set; } = 0;

    public int FixedRowHeight { get; set; } = 0;
}
