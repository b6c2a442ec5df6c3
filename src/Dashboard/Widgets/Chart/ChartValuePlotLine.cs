/*
 * Describes a labelled line at one value on the vertical axis selected by AxisIndex, with an enum
 * dash style and an untyped value.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart
{
    public class ChartValuePlotLine
    {
        public int AxisIndex { get; set; }

        public string? Color { get; set; }

        public ChartDashStyle DashStyle { get; set; }

        public string? Label { get; set; }

        public int LineWidth { get; set; }

        public object? Value { get; set; }
    }
}
