using Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.PieChart;
using Lordetro.Em2s.Application.Dashboard.Widgets;
using Lordetro.Em2s.Application.Dashboard.Widgets.PieChart;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.PieChart;

/// <summary>
/// Represents a template for a pie chart widget.
/// </summary>
public class PieChartWidgetTemplate : WidgetTemplateBase
{
    /// <summary>
    /// Gets a value indicating whether to display context in legend.
    /// </summary>
    public bool DisplayContextInLegend { get; init; } = true;
    
    /// <summary>
    /// Gets or sets the series.
    /// </summary>
    public PieChartSeriesTemplate[] Series { get; init; } = Array.Empty<PieChartSeriesTemplate>();

    /// <summary>
    /// Gets or sets a value indicating whether to display the legend.
    /// </summary>
    public bool DisplayLegend { get; init; }

    /// <summary>
    /// Gets or sets the legend position.
    /// </summary>
    public PieChartTemplateLegendPosition LegendPosition { get; init; }

    /// <summary>
    /// Gets or sets a value indicating whether to display the legend value.
    /// </summary>
    public bool DisplayLegendValue { get; init; }

    /// <summary>
    /// Gets or sets a value indicating whether to display time series name.
    /// </summary>
    public bool DisplayTimeSeriesName { get; init; }

    /// <summary>
    /// Gets or sets a value indicating whether to display time series value.
    /// </summary>
    public bool DisplayTimeSeriesValue { get; init; }

    /// <summary>
    /// Gets or sets a value indicating whether to display time series percentage.
    /// </summary>
    public bool DisplayTimeSeriesPercentage { get; init; }

    /// <summary>
    /// Gets or sets a value indicating whether to display data labels outside.
    /// </summary>
    public bool DisplayOutside { get; init; }

    /// <summary>
    /// Gets or sets a value indicating whether to display the chart as a donut.
    /// </summary>
    public bool DisplayAsDonut { get; init; }

    /// <summary>
    /// Gets or sets a value indicating whether to display the total sum in the center of a donut.
    /// </summary>
    public bool DisplayTotal { get; init; }

    /// <summary>
    /// Gets or sets the ring thickness.
    /// </summary>
    public int RingThickness { get; init; }

    public override WidgetBuilder CreateBuilder(WidgetGenerationContext context)
    {
        // Each series template may expand into several contexts. seriesCount is passed so the
        // colours continue across templates. For example, if the first template adds 2 series, the
        // next starts at 2.
        IPieChartSeriesGenerationContextResolver seriesContextResolver = context.GetService<IPieChartSeriesGenerationContextResolver>();

        List<PieChartSeriesConfiguration> series = new List<PieChartSeriesConfiguration>();
        int seriesCount = 0;
        foreach (PieChartSeriesTemplate seriesTemplate in Series)
        {
            ICollection<PieChartSeriesGenerationContext> serieGenerationContexts = seriesContextResolver.Resolve(seriesTemplate, context, seriesCount);

            var dataSourceResolver = context.ServiceProvider.ResolveDashboardTemplateResolver<IWidgetDataSourceResolver>(seriesTemplate.DataSource.GetType().Name);
            IDashboardTemplatedStringResolver textResolver = context.GetService<IDashboardTemplatedStringResolver>();

            foreach (PieChartSeriesGenerationContext widgetDataSourceGenerationContext in serieGenerationContexts)
            {
                var dataSource = dataSourceResolver.Resolve(widgetDataSourceGenerationContext, seriesTemplate.DataSource);
                // An unresolved data source skips only this context, and the loop carries on.
                if (dataSource is null)
                {
                    continue;
                }

                string label = textResolver.Resolve(seriesTemplate.Label, widgetDataSourceGenerationContext.Entity);

                // An empty label falls back to the time series name.
                if (string.IsNullOrEmpty(label))
                {
                    label = dataSource.TimeSeries.Name;
                }

                series.Add(new PieChartSeriesConfiguration
                {
                    DataSource = dataSource.DataSource,
                    Name = label,
                    Color = widgetDataSourceGenerationContext.SeriesColor
                });

                // Only series that were actually added advance the count.
                seriesCount++;
            }
        }

        return PieChartWidgetBuilder.PieChartWidget
            .WithDisplayLegend(DisplayLegend)
            .WithDisplayLegendValue(DisplayLegendValue)
            .WithDisplayContextInLegend(DisplayContextInLegend)
            .WithDisplayTimeSeriesName(DisplayTimeSeriesName)
            .WithDisplayTimeSeriesValue(DisplayTimeSeriesValue)
            .WithDisplayTimeSeriesPercentage(DisplayTimeSeriesPercentage)
            .WithDisplayOutside(DisplayOutside)
            .WithDisplayAsDonut(DisplayAsDonut)
            .WithDisplayTotal(DisplayTotal)
            .WithLegendPosition((PieChartLegendPosition)LegendPosition)
            .WithRingThickness(RingThickness)
            .AddSeries(series.ToArray());
    }
}
