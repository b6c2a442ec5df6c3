using Microsoft.Extensions.DependencyInjection;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers.XyChart;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;
using Lordetro.Em2s.Application.Dashboard.Widgets;
using Lordetro.Em2s.Application.Dashboard.Widgets.Chart;
using Lordetro.Em2s.Application.Dashboard.Widgets.XyChart;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.XyChart;

/// <summary>
/// Represents a template for an XY chart widget.
/// </summary>
public class XyChartWidgetTemplate : WidgetTemplateBase
{
    /// <summary>
    /// Gets or sets the duration of the refreshment period for the chart.
    /// </summary>
    public int PeriodDuration { get; init; }

    /// <summary>
    /// Gets or sets the type of refreshment period for the chart.
    /// </summary>
    public ChartPeriodTemplateType PeriodType { get; init; }

    /// <summary>
    /// Gets or sets the X axis for the XYChart. Each chart has 1 X axis and 1 or n Y axis.
    /// </summary>
    public XyChartXAxisTemplate X { get; init; }

    /// <summary>
    /// Gets or sets the collection of Y axes for the XY chart. At the moment, the system supports only 1 Y axis.
    /// </summary>
    public XyChartYAxisTemplate[] Y { get; init; }

    /// <summary>
    /// Axes are expanded through the context resolver, and each expanded axis gets a running index
    /// that the colour resolver uses.
    /// </summary>
    public override WidgetBuilder CreateBuilder(WidgetGenerationContext context)
    {
        ChartPeriodType mapPeriodType = ChartWidgetTemplateHelper.Convert(PeriodType);

        // attempt resolve the context of the X Axis.
        IXyChartAxisGenerationContextResolver contextResolver = context.GetService<IXyChartAxisGenerationContextResolver>();

        #region Building X axis and Y Axis

        int xyChartAxisNextAvailableIndex = 0;
        // The X template can expand to several axes, but only the first one is used.
        IEnumerable<XyAxis> xAxes = BuildXyAxis(context, X, contextResolver, xyChartAxisNextAvailableIndex);

        List<XyAxis> yAxes = new List<XyAxis>();
        // Restarting at 0 keeps the Y indexes separate from the X indexes.
        xyChartAxisNextAvailableIndex = 0;
        foreach (XyChartYAxisTemplate template in Y)
        {
            IEnumerable<XyAxis> xyAxes = BuildXyAxis(context, template, contextResolver, xyChartAxisNextAvailableIndex);
            yAxes.AddRange(xyAxes);
            // The index moves on by this template's count. For example, with templates giving 2 and
            // 3 axes, the second starts at 2 and the next at 5. The lazy sequence is enumerated
            // again here, which resolves it a second time.
            xyChartAxisNextAvailableIndex += xyAxes.Count();
        }

        #endregion

        return XyChartWidgetBuilder.XyChartWidget
            .WithObservedHorizonSeconds(mapPeriodType, PeriodDuration)
            .WithXAxis(xAxes.FirstOrDefault())
            .WithYAxis(yAxes.ToArray());
    }

    private IEnumerable<XyAxis> BuildXyAxis(
        WidgetGenerationContext widgetGenerationContext,
        XyChartAxisTemplateBase xyTemplate,
        IXyChartAxisGenerationContextResolver xyChartAxisGenerationContextResolver,
        int xyChartAxisNextAvailableIndex)
    {
        // The iterator is lazy, so nothing is resolved until the result is enumerated.
        ICollection<XyChartAxisGenerationContext> contexts =
            xyChartAxisGenerationContextResolver.Resolve(xyTemplate, widgetGenerationContext);

        foreach (XyChartAxisGenerationContext context in contexts)
        {
            yield return BuildXyAxis(context, xyTemplate, xyChartAxisNextAvailableIndex);
            xyChartAxisNextAvailableIndex++;
        }
    }

    private XyAxis BuildXyAxis(
        XyChartAxisGenerationContext context,
        XyChartAxisTemplateBase axisTemplate,
        int xyChartAxisNextAvailableIndex)
    {
        // The resolver is chosen by the data source type of the axis being built.
        var dataSourceResolver = context.ServiceProvider.ResolveDashboardTemplateResolver<IWidgetDataSourceResolver>(axisTemplate.DataSource.GetType().Name);
        WidgetScalarDataSource widgetScalarDataSource = dataSourceResolver.Resolve(context, axisTemplate.DataSource);
        IDashboardTemplatedStringResolver resolver = context.ServiceProvider.GetRequiredService<IDashboardTemplatedStringResolver>();

        string name = resolver.Resolve(axisTemplate.Name, context.Entity);

        // An empty resolved name falls back to the time series name.
        if (string.IsNullOrEmpty(name))
        {
            name = widgetScalarDataSource.TimeSeries.Name;
        }

        // X axes carry no visual options, and only Y axes get a colour.
        if (axisTemplate is not XyChartYAxisTemplate template)
        {
            return new XyAxis(name, widgetScalarDataSource.DataSource, null);
        }

        #region Visual Options

        IXyChartAxisColorResolver colorResolver = context.GetService<IXyChartAxisColorResolver>();
        string? resolvedColor = colorResolver.Resolve(template, context, xyChartAxisNextAvailableIndex);
        XyVisualOptions options = new XyVisualOptions
        {
            Color = resolvedColor,
        };

        #endregion

        return new XyAxis(name, widgetScalarDataSource.DataSource, options);
    }
}
