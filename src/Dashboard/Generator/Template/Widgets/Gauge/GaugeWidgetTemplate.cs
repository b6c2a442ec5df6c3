using Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers;
using Lordetro.Em2s.Application.Dashboard.Widgets;
using Lordetro.Em2s.Application.Dashboard.Widgets.Gauge;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Gauge;

/// <summary>
/// Represents a template for a gauge widget.
/// </summary>
public class GaugeWidgetTemplate : WidgetTemplateBase
{
    /// <summary>
    /// Gets or sets the range options.
    /// </summary>
    public GaugeRangeTemplate[] Ranges { get; init; } = Array.Empty<GaugeRangeTemplate>();

    /// <summary>
    /// Gets or sets a value indicating whether to display a label.
    /// </summary>
    public bool DisplayLabel { get; init; }

    /// <summary>
    /// Gets or sets a value indicating whether to display ticks.
    /// </summary>
    public bool DisplayTicks { get; init; }

    /// <summary>
    /// Gets or sets the thickness of the range presentation.
    /// </summary>
    public int RangeThickness { get; init; }

    /// <summary>
    /// Gets or sets the position of the label, one of the <see cref="GaugeWidgetLabelPosition"/> positions.
    /// </summary>
    public GaugeWidgetTemplateLabelPosition LabelPosition { get; init; }

    /// <summary>
    /// Gets or sets the data source.
    /// </summary>
    public DataSourceReferenceTemplate DataSource { get; init; }

    public override WidgetBuilder? CreateBuilder(WidgetGenerationContext context)
    {
        // The resolver is chosen by the runtime type name of the data source, so a null DataSource
        // throws here.
        var dataSourceResolver = context.ServiceProvider.ResolveDashboardTemplateResolver<IWidgetDataSourceResolver>(DataSource.GetType().Name);

        // A fresh data source context copies the widget context but has no position or size.
        GaugeSeriesGenerationContext widgetDataSourceGenerationContext = new GenerationContextBuilder<GaugeSeriesGenerationContext>()
            .WithAttributes(context.Attributes)
            .WithServiceProvider(context.ServiceProvider)
            .WithEntityInstance(context.Entity)
            .Build();

        // An unresolved data source drops the widget.
        WidgetScalarDataSource dataSource = dataSourceResolver.Resolve(widgetDataSourceGenerationContext, DataSource);
        if (dataSource is null)
        {
            return null;
        }

        GaugeWidgetBuilder builder = GaugeWidgetBuilder.GaugeWidget
            .WithDataSource(dataSource.DataSource)
            .WithTimeSeriesName(dataSource.TimeSeries.Name!)
            .WithRangeThickness(RangeThickness)
            .WithDisplayLabel(DisplayLabel)
            .WithDisplayTicks(DisplayTicks)
            .WithLabelPosition((GaugeWidgetLabelPosition)LabelPosition);

        // Ranges are added in template order and their From and To values are not checked.
        foreach (GaugeRangeTemplate range in Ranges)
        {
            RangeSettings settings = new RangeSettings()
            {
                Color = range.Color,
                From = range.From,
                To = range.To,
            };

            builder.WithRange(settings);
        }

        return builder;
    }
}
