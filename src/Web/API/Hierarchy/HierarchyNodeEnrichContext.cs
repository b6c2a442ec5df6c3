/*
 * Carries the state handed to node enrichment: tags always start empty, attributes come from the
 * caller or start empty, and the service provider and view context pass through.
 */
using FendaVia.Em2s;
using Lordetro.Em2s.Application.Hierarchy;

namespace Lordetro.Em2s.Application.Web.API.Hierarchy;

internal class HierarchyNodeEnrichContext : IHierarchyNodeEnrichContext
{
    public HierarchyNodeEnrichContext(IServiceProvider serviceProvider, HierarchyViewContext viewContext,
        ObjectAttributes defaultAttributes = default)
    {
        Tags = new Tags();
        // A supplied instance is kept, not copied, so changes made through Attributes are visible
        // to the caller's object; null or omitted gives a new one.
        Attributes = defaultAttributes ?? new ObjectAttributes();
        ServiceProvider = serviceProvider;
        ViewContext = viewContext;
    }

    public ObjectAttributes Attributes { get; private set; }
    public Tags Tags { get; private set; }
    public IServiceProvider ServiceProvider { get; }
    public HierarchyViewContext ViewContext { get; }
}
