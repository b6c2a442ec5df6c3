/*
 * Wraps the chart configuration so that it serializes under "chartConfiguration"; the constant is
 * the type name that ChartWidgetBuilder puts on chart widgets.
 */
using System.Text.Json.Serialization;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart
{
    public class ChartWidgetConfiguration
    {
        public const string WidgetTypeName = "CHART-WIDGET";

        public ChartWidgetConfiguration()
        {
            this.Configuration = new AquavizChartConfiguration();
        }

        [JsonPropertyName("chartConfiguration")]
        public AquavizChartConfiguration Configuration { get; set; }
    }
}
