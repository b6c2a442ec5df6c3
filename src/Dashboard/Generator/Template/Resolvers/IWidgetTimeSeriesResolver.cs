/*
 * Resolves a data source reference template to its time series; it takes the same inputs as
 * IWidgetDataSourceResolver.
 */
using FendaVia.Em2s.TimeSeries;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers;

public interface IWidgetTimeSeriesResolver
{
    TimeSeriesBase Resolve(WidgetDataSourceGenerationContextBase context, DataSourceReferenceTemplate dataSourceReferenceTemplate);
}
