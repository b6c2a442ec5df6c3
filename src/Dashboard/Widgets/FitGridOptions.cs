/*
 * Grid options for the "fit" grid type; row and column bounds stay null and SetGridSize stays
 * false unless a builder or caller sets them.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets;

public class FitGridOptions : GridOptionsBase
{
    public FitGridOptions()
    {
        GridType = "fit";
    }

    public int? MinCols { get; set; } = null;

    public int? MaxCols { get; set; } = null;

    public int? MinRows { get; set; } = null;

    public int? MaxRows { get; set; } = null;

    public bool SetGridSize { get; set; } = false;
}
