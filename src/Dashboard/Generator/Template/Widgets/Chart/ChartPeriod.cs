/*
 * Holds a chart's resolved observed and forecast periods, each as a duration with its unit, plus
 * whether the forecast zone shows.
 */
using Lordetro.Em2s.Application.Dashboard.Widgets.Chart;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;

internal class ChartPeriod
{
    public int PeriodDuration { get; init; }

    public ChartPeriodType PeriodType { get; init; }

    public int ForecastPeriodDuration { get; init; }

    public ChartPeriodType ForecastPeriodType { get; init; }

    public bool ShowForecastZone { get; init; }
}
