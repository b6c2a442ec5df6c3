/*
 * Visual settings of one chart series, defaulting to a solid step line of width 2 at full opacity
 * with no marker; Color stays null.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart
{
    public class ChartSeriesVisualOptions
    {
        private const int DefaultLineWidth = 2;
        /// <summary>
        /// The int constant is widened to 1.0 when it is assigned to the double Opacity.
        /// </summary>
        private const int DefaultOpacity = 1;

        public ChartSeriesVisualOptions()
        {
            this.Type = ChartSeriesType.StepLine;
            this.Opacity = DefaultOpacity;
            this.LineWidth = DefaultLineWidth;
            this.Marker = ChartMarkerType.None;
            this.DashStyle = ChartDashStyle.Solid;
        }

        public string? Color { get; set; }

        public ChartDashStyle DashStyle { get; set; }

        public int LineWidth { get; set; }

        public ChartMarkerType Marker { get; set; }

        public double Opacity { get; set; }

        public ChartSeriesType Type { get; set; }
    }
}
