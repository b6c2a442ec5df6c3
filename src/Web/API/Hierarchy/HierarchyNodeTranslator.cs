/*
 * Base class for translators bound to one node type. TranslateToModel checks that the view's node
 * is a THierarchyNode and passes it, already typed, to the subclass's OnTranslate; a node of any
 * other type throws InvalidOperationException.
 */
using FendaVia.Em2s.Hierarchies;
using Lordetro.Em2s.Application.Web.API.Abstractions.Hierarchy;

namespace Lordetro.Em2s.Application.Web.API.Hierarchy;

public abstract class HierarchyNodeTranslator<THierarchyNode> : HierarchyNodeTranslatorBase where THierarchyNode : HierarchyNode
{
    protected internal override HierarchyNodeModel TranslateToModel(HierarchyNodeView hierarchyNodeView, IHierarchyNodeTranslationContext context)
    {
        if (hierarchyNodeView.Node is not THierarchyNode node)
        {
            throw new InvalidOperationException();
        }

        return OnTranslate(node, context);
    }

    protected abstract HierarchyNodeModel OnTranslate(THierarchyNode node, IHierarchyNodeTranslationContext context);
}
