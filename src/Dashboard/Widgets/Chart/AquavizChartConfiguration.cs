/*
 * Holds the settings of one time chart: observed and forecast horizons in seconds, the groups
 * drawn, display options, time plot bands and lines, time unit and title.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart;

public class AquavizChartConfiguration
{
    public double ForecastHorizonSeconds { get; set; }
    public ICollection<ChartGroupConfiguration> Groups { get; set; }
    public double ObservedHorizonSeconds { get; set; }
    public ChartOptions Options { get; set; }
    public ICollection<ChartTimePlotBand> TimePlotBands { get; set; }
    public ICollection<ChartTimePlotLine> TimePlotLines { get; set; }
    public ChartPeriodType TimeUnit { get; set; }
    public string Title { get; set; }
    public bool UseTimeServicePresentTimeMode { get; set; }
    
}
