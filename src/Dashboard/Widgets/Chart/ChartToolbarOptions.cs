/*
 * Chart toolbar settings: by default the toolbar is collapsed, predefined zooms and the calendar
 * selector are hidden, and the invalid-data toggle is enabled.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart
{
    public class ChartToolbarOptions
    {
        public ChartToolbarOptions()
        {
            this.Visibility = ChartToolbarVisibility.Collapsed;
            this.ShowPredefinedZooms = false;
            this.ShowCalendarSelector = false;
            this.EnableShowInvalidData = true;
        }

        public bool EnableShowInvalidData { get; set; }

        public bool ShowCalendarSelector { get; set; }

        public bool ShowPredefinedZooms { get; set; }

        public ChartToolbarVisibility Visibility { get; set; }
    }
}
