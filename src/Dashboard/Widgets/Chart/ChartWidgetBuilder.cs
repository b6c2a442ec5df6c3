/*
 * Builds a chart widget. The constructor tags the widget with the chart type name and gives it a
 * ChartWidgetConfiguration whose inner configuration receives defaults; the chained methods then
 * edit that inner configuration. Each method casts Widget.Configuration back to
 * ChartWidgetConfiguration, so they depend on it still holding that type.
 */
using System.Collections.Generic;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart
{
    public class ChartWidgetBuilder : WidgetBuilder
    {
        private const int DefaultForecastHorizonSeconds = 0;
        /// <summary>
        /// 3600 seconds, so a new chart observes the past hour and, with the zero forecast horizon,
        /// no time ahead.
        /// </summary>
        private const int DefaultObservedHorizonSeconds = 3600;

        private ChartWidgetBuilder()
        {
            this.Widget.WidgetTypeName = ChartWidgetConfiguration.WidgetTypeName;

            // The nested initializer sets members on the AquavizChartConfiguration that the
            // ChartWidgetConfiguration constructor already created, instead of replacing it; the
            // options come from a fresh default options builder.
            this.Widget.Configuration = new ChartWidgetConfiguration
            {
                Configuration =
                {
                    UseTimeServicePresentTimeMode = true,
                    ObservedHorizonSeconds = DefaultObservedHorizonSeconds,
                    ForecastHorizonSeconds = DefaultForecastHorizonSeconds,
                    Options = ChartOptionsBuilder.DefaultChartOptionsBuilder.Build(),
                    TimePlotBands = new List<ChartTimePlotBand>(),
                    TimePlotLines = new List<ChartTimePlotLine>(),
                    Groups = new List<ChartGroupConfiguration>()
                }
            };
        }

        public static ChartWidgetBuilder ChartWidget => new();

        /// <summary>
        /// Appends to the groups list in argument order and keeps duplicates, as the two plot-line
        /// and plot-band add methods do for their own lists.
        /// </summary>
        public ChartWidgetBuilder AddChartGroups(params ChartGroupConfiguration[] chartGroups)
        {
            var groups = ((ChartWidgetConfiguration)this.Widget.Configuration).Configuration.Groups;

            foreach (var chartGroup in chartGroups)
            {
                groups.Add(chartGroup);
            }

            return this;
        }

        public ChartWidgetBuilder AddChartTimePlotBands(params ChartTimePlotBand[] chartTimePlotBands)
        {
            var timePlotBands = ((ChartWidgetConfiguration)this.Widget.Configuration).Configuration.TimePlotBands;

            foreach (var timePlotBand in chartTimePlotBands)
            {
                timePlotBands.Add(timePlotBand);
            }

            return this;
        }

        public ChartWidgetBuilder AddChartTimePlotLines(params ChartTimePlotLine[] chartTimePlotLines)
        {
            var chartTimePlotLinesCollection = ((ChartWidgetConfiguration)this.Widget.Configuration).Configuration.TimePlotLines;

            foreach (var chartTimePlotLine in chartTimePlotLines)
            {
                chartTimePlotLinesCollection.Add(chartTimePlotLine);
            }

            return this;
        }

        public ChartWidgetBuilder WithChartOptions(ChartOptions chartOptions)
        {
            ((ChartWidgetConfiguration)this.Widget.Configuration).Configuration.Options = chartOptions;

            return this;
        }

        /// <summary>
        /// WidgetExtensions.CalculateTimeInSeconds turns the period type and count into seconds,
        /// replacing the 3600 default.
        /// </summary>
        public ChartWidgetBuilder WithObservedHorizonSeconds(ChartPeriodType periodType, int periodDuration)
        {
            ((ChartWidgetConfiguration)this.Widget.Configuration).Configuration.ObservedHorizonSeconds =
                WidgetExtensions.CalculateTimeInSeconds(periodType, periodDuration);

            return this;
        }
        
        /// <summary>
        /// Uses the same conversion for the forecast horizon, replacing the zero default.
        /// </summary>
        public ChartWidgetBuilder WithForecastHorizonSeconds(ChartPeriodType forecastPeriodType, int forecastPeriodDuration)
        {
            ((ChartWidgetConfiguration)this.Widget.Configuration).Configuration.ForecastHorizonSeconds =
                WidgetExtensions.CalculateTimeInSeconds(forecastPeriodType, forecastPeriodDuration);

            return this;
        }

        /// <summary>
        /// The constructor does not set TimeUnit.
        /// </summary>
        public ChartWidgetBuilder WithTimeUnit(ChartPeriodType periodUnit)
        {
            ((ChartWidgetConfiguration)this.Widget.Configuration).Configuration.TimeUnit = periodUnit;

            return this;
        }

        public ChartWidgetBuilder WithTitle(string title)
        {
            ((ChartWidgetConfiguration)this.Widget.Configuration).Configuration.Title = title;

            return this;
        }

        /// <summary>
        /// The constructor sets this to true.
        /// </summary>
        public ChartWidgetBuilder WithTimeServicePresentTimeMode(bool useTimeServicePresentTimeMode)
        {
            ((ChartWidgetConfiguration)this.Widget.Configuration).Configuration.UseTimeServicePresentTimeMode = useTimeServicePresentTimeMode;

            return this;
        }
    }
}
