using FendaVia.Em2s.Hierarchies;
using Lordetro.Em2s.Application.Web.API.Hierarchy;

namespace Lordetro.Em2s.Application.Hierarchy;

/// <summary>
/// Creates the views that show a hierarchy from its root, or from the node the options start from.
/// </summary>
internal sealed class HierarchyViewFactory : IHierarchyViewFactory
{
    public IHierarchyView Create(HierarchyViewCreateOptions options)
    {
        ValidationHelper.IsNotNull(options, nameof(options));
        ValidationHelper.IsNotNull(options.Definition, nameof(options.Definition));

        return options.StartingNodeId is { } startingNodeId
            ? new NodeHierarchyExtractor(startingNodeId, _ => { })
            : new NodeHierarchyExtractor(_ => { });
    }
}
