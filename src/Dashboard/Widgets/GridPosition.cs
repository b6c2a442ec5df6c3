/*
 * Holds a widget's grid coordinates X and Y and its size in Cols and Rows.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets;

public class GridPosition
{
    public int Cols { get; set; }

    public int Rows { get; set; }

    public int X { get; set; }

    public int Y { get; set; }
}
