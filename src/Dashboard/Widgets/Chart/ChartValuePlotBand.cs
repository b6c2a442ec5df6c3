/*
 * Describes a labelled band on the vertical axis selected by AxisIndex; Start and End are untyped
 * objects, so any value type can be stored.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart
{
    public class ChartValuePlotBand
    {
        public int AxisIndex { get; set; }

        public string? BorderColor { get; set; }

        public int BorderWidth { get; set; }

        public string? Color { get; set; }

        public object? End { get; set; }

        public string? Label { get; set; }

        public object? Start { get; set; }
    }
}
