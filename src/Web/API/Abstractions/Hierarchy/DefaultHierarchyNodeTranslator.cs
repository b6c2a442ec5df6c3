/*
 * Translates plain HierarchyNode instances into HierarchyNodeModel by letting the node build its
 * own model through TranslateToModel, with the translation context passed along unchanged.
 */
using FendaVia.Em2s.Hierarchies;
using Lordetro.Em2s.Application.Web.API.Hierarchy;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Hierarchy;

/// <summary>
/// Default implementation of <see cref="HierarchyNodeTranslator{THierarchyNode}"/>.
/// </summary>
public class DefaultHierarchyNodeTranslator : HierarchyNodeTranslator<HierarchyNode>
{
    /// <inheritdoc />
    protected override HierarchyNodeModel OnTranslate(HierarchyNode node, IHierarchyNodeTranslationContext context)
    {
        return node.TranslateToModel(context);
    }
}
