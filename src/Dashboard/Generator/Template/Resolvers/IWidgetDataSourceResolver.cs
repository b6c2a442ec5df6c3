/*
 * Resolves a data source reference template to a scalar widget data source within a data source
 * generation context.
 */
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers;

public interface IWidgetDataSourceResolver
{
    WidgetScalarDataSource Resolve(WidgetDataSourceGenerationContextBase context, DataSourceReferenceTemplate dataSourceReferenceTemplate);
}
