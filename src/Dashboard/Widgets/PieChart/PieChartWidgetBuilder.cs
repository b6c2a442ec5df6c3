namespace Lordetro.Em2s.Application.Dashboard.Widgets.PieChart;

/// <summary>
/// Builds a pie chart widget that shows its legend at the top with context, and shows no labels or
/// total by default.
/// </summary>
public class PieChartWidgetBuilder : WidgetBuilder
{
    private PieChartWidgetBuilder()
    {
        Widget.WidgetTypeName = PieChartWidgetConfiguration.WidgetTypeName;
        var configuration = new PieChartWidgetConfiguration
        {
            TimeSeries = new List<PieChartSeriesConfiguration>(),
            DisplayLegend = true,
            DisplayLegendValue = false,
            DisplayTimeSeriesName = false,
            DisplayTimeSeriesValue = false,
            DisplayTimeSeriesPercentage = false,
            DisplayOutside = false,
            DisplayAsDonut = false,
            DisplayTotal = false,
            DisplayContextInLegend = true,
            LegendPosition = PieChartLegendPosition.Top,
            RingThickness = 20
        };
        Widget.Configuration = configuration;
    }

    public static PieChartWidgetBuilder PieChartWidget => new();

    private PieChartWidgetConfiguration WidgetConfiguration => (PieChartWidgetConfiguration)Widget.Configuration!;

    /// <summary>
    /// Add one or more new pie chart piece(s)
    /// </summary>
    /// <param name="series">show one or many pie chart piece(s)</param>
    /// <returns>PieChartWidgetBuilder</returns>
    public PieChartWidgetBuilder AddSeries(params PieChartSeriesConfiguration[] series)
    {
        // Adds to the existing slices; earlier slices are kept and duplicates are allowed.
        var serieList = WidgetConfiguration.TimeSeries;
        foreach(var serie in series)
            serieList.Add(serie);
        return this;
    }

    /// <summary>
    /// Display the legend
    /// </summary>
    /// <param name="displayLegend">true to show, false to otherwise</param>
    /// <returns>PieChartWidgetBuilder</returns> 
    public PieChartWidgetBuilder WithDisplayLegend(bool displayLegend = true)
    {
        WidgetConfiguration.DisplayLegend = displayLegend;
        return this;
    }

    /// <summary>
    /// Display the legend value
    /// </summary>
    /// <param name="displayLegendValue">true to show, false to otherwise</param>
    /// <returns>PieChartWidgetBuilder</returns> 
    public PieChartWidgetBuilder WithDisplayLegendValue(bool displayLegendValue = true)
    {
        WidgetConfiguration.DisplayLegendValue = displayLegendValue;
        return this;
    }

    /// <summary>
    /// Display the context in the legend
    /// </summary>
    /// <param name="displayContextInLegend">true to show, false to otherwise</param>
    /// <returns>PieChartWidgetBuilder</returns> 
    public PieChartWidgetBuilder WithDisplayContextInLegend(bool displayContextInLegend = true)
    {
        WidgetConfiguration.DisplayContextInLegend = displayContextInLegend;
        return this;
    }

    /// <summary>
    /// Display the time series name 
    /// </summary>
    /// <param name="displayTimeSeriesName">true to show, false to otherwise</param>
    /// <returns>PieChartWidgetBuilder</returns> 
    public PieChartWidgetBuilder WithDisplayTimeSeriesName(bool displayTimeSeriesName = true)
    {
        WidgetConfiguration.DisplayTimeSeriesName = displayTimeSeriesName;
        return this;
    }

    /// <summary>
    /// Display the time series value 
    /// </summary>
    /// <param name="displayTimeSeriesValue">true to show, false to otherwise</param>
    /// <returns>PieChartWidgetBuilder</returns> 
    public PieChartWidgetBuilder WithDisplayTimeSeriesValue(bool displayTimeSeriesValue = true)
    {
        WidgetConfiguration.DisplayTimeSeriesValue = displayTimeSeriesValue;
        return this;
    }

    /// <summary>
    /// Display the time series percentage
    /// </summary>
    /// <param name="displayTimeSeriesPercentage">true to show, false to otherwise</param>
    /// <returns>PieChartWidgetBuilder</returns> 
    public PieChartWidgetBuilder WithDisplayTimeSeriesPercentage(bool displayTimeSeriesPercentage = true)
    {
        WidgetConfiguration.DisplayTimeSeriesPercentage = displayTimeSeriesPercentage;
        return this;
    }

    /// <summary>
    /// Display the time series label outside the donut
    /// </summary>
    /// <param name="displayOutside">true to show, false to otherwise</param>
    /// <returns>PieChartWidgetBuilder</returns> 
    public PieChartWidgetBuilder WithDisplayOutside(bool displayOutside = true)
    {
        WidgetConfiguration.DisplayOutside = displayOutside;
        return this;
    }

    /// <summary>
    /// Display the time series as a donut
    /// </summary>
    /// <param name="displayAsDonut">true to show, false to otherwise</param>
    /// <returns>PieChartWidgetBuilder</returns> 
    public PieChartWidgetBuilder WithDisplayAsDonut(bool displayAsDonut = true)
    {
        WidgetConfiguration.DisplayAsDonut = displayAsDonut;
        return this;
    }

    /// <summary>
    /// Display the total
    /// </summary>
    /// <param name="displayTotal">true to show, false to otherwise</param>
    /// <returns>PieChartWidgetBuilder</returns> 
    public PieChartWidgetBuilder WithDisplayTotal(bool displayTotal = true)
    {
        WidgetConfiguration.DisplayTotal = displayTotal;
        return this;
    }

    /// <summary>
    /// Configure the legend position
    /// </summary>
    /// <param name="legendPosition">the legend position</param>
    /// <returns>PieChartWidgetBuilder</returns> 
    public PieChartWidgetBuilder WithLegendPosition(PieChartLegendPosition legendPosition)
    {
        WidgetConfiguration.LegendPosition = legendPosition;
        return this;
    }

    /// <summary>
    /// Configure the donut thickness
    /// </summary>
    /// <param name="ringThickness">the donut thickness</param>
    /// <returns>PieChartWidgetBuilder</returns> 
    public PieChartWidgetBuilder WithRingThickness(int ringThickness)
    {
        WidgetConfiguration.RingThickness = ringThickness;
        return this;
    }
}
