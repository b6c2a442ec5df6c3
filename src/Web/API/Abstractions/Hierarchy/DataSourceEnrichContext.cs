/*
 * Carries the state handed to data source enrichment: attributes and tags start empty for each
 * instance, while the service provider and view context are passed through unchanged.
 */
using FendaVia.Em2s;
using Lordetro.Em2s.Application.Hierarchy;
using Lordetro.Em2s.Application.Web.API.Hierarchy;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Hierarchy;

internal class DataSourceEnrichContext : IDataSourceEnrichContext
{
    public DataSourceEnrichContext(IServiceProvider serviceProvider, HierarchyViewContext viewContext)
    {
        // Each context creates its own collections, so two instances never share attributes or
        // tags.
        Attributes = new SimpleAttributes();
        Tags = new Tags();
        ServiceProvider = serviceProvider;
        ViewContext = viewContext;
    }

    public SimpleAttributes Attributes { get; }
    public IServiceProvider ServiceProvider { get; }
    public Tags Tags { get; }
    public HierarchyViewContext ViewContext { get; }
}
