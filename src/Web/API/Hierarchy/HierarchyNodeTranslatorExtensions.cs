/*
 * Turns any hierarchy node into a HierarchyNodeModel. A model is first built from the node's most
 * specific known type, then enrichment steps fill in the mnemonic, path, parent names, icon class
 * and data source, in that order. Each step but the data source one leaves the model unchanged
 * unless the node is an EntityHierarchyNode. Every step returns the model it was given.
 */
using FendaVia.Em2s;
using FendaVia.Em2s.Hierarchies;
using Lordetro.Em2s.Application.Hierarchy;
using Lordetro.Em2s.Application.Web.API.Abstractions.Hierarchy;

namespace Lordetro.Em2s.Application.Web.API.Hierarchy;

public static class HierarchyNodeTranslatorExtensions
{
    public static HierarchyNodeModel TranslateToModel(this HierarchyNode node, IHierarchyNodeTranslationContext context)
    {
        var hierarchyNodeModel = CreateHierarchyNodeModel(node);
        hierarchyNodeModel.EnrichWithMnemonic(node);
        hierarchyNodeModel.EnrichWithPath(node, context);
        hierarchyNodeModel.EnrichWithParentName(node, context);
        hierarchyNodeModel.EnrichWithIconCssClass(node, context);
        hierarchyNodeModel.EnrichWithDataSource(node, context);
        return hierarchyNodeModel;
    }

    private static HierarchyNodeModel EnrichWithDataSource(this HierarchyNodeModel hierarchyNodeModel, HierarchyNode node, IHierarchyNodeTranslationContext context)
    {
        // The provider is looked up by the node's runtime type, so this step runs for every kind
        // of node, not only entity nodes.
        var dataSourceProvider = context.DataSourceProviderManager.GetDataSourceProvider(context, node.GetType());
        hierarchyNodeModel.DataSource = dataSourceProvider.GetDataSourceInternal(node);
        return hierarchyNodeModel;
    }

    private static HierarchyNodeModel EnrichWithIconCssClass(this HierarchyNodeModel hierarchyNodeModel, HierarchyNode node, IHierarchyNodeTranslationContext context)
    {
        if (node is not EntityHierarchyNode entityHierarchyNode)
        {
            return hierarchyNodeModel;
        }

        hierarchyNodeModel.IconCssClass = context.EntitiesIconCssClassContainer.GetIconCssClass(entityHierarchyNode.Entity);
        return hierarchyNodeModel;
    }

    private static HierarchyNodeModel EnrichWithParentName(this HierarchyNodeModel hierarchyNodeModel, HierarchyNode node, IHierarchyNodeTranslationContext context)
    {
        if (node is not EntityHierarchyNode entityHierarchyNode)
        {
            return hierarchyNodeModel;
        }

        // The entity is looked up again through the hierarchy service to get its view. When no
        // view or no parent is found, both parent names stay unset.
        var view = context.HierarchyService.GetNode(entityHierarchyNode.Hierarchy, entityHierarchyNode.Entity.Id);

        if (view?.Parent != null)
        {
            hierarchyNodeModel.ParentName = view.Parent.Name;
            // RelevantParentName comes from the view's own node rather than from view.Parent, so
            // it can differ from ParentName.
            hierarchyNodeModel.RelevantParentName = view.Node.RelevantParent.Name;
        }

        return hierarchyNodeModel;
    }

    private static HierarchyNodeModel EnrichWithPath(this HierarchyNodeModel hierarchyNodeModel, HierarchyNode node, IHierarchyNodeTranslationContext context)
    {
        if (node is not EntityHierarchyNode entityHierarchyNode)
        {
            return hierarchyNodeModel;
        }

        // Path is the full name of the entity path that the hierarchy service computes from the
        // node's hierarchy and the entity id.
        var entityPath = context.HierarchyService.GetEntityPath(node.Hierarchy, entityHierarchyNode.Entity.Id);
        hierarchyNodeModel.Path = entityPath.FullName;
        return hierarchyNodeModel;
    }

    private static HierarchyNodeModel EnrichWithMnemonic(this HierarchyNodeModel hierarchyNodeModel, HierarchyNode node)
    {
        if (node is not EntityHierarchyNode entityHierarchyNode)
        {
            return hierarchyNodeModel;
        }

        hierarchyNodeModel.Mnemonic = entityHierarchyNode.Entity.Mnemonic;

        return hierarchyNodeModel;
    }

    private static HierarchyNodeModel CreateHierarchyNodeModel(HierarchyNode node)
    {
        // This check comes before the EntityHierarchyNode check, so a node that matches both uses
        // the workspace constructor. Any other node falls through to the plain node constructor.
        if (node is WorkspaceEntityHierarchyNode workspaceEntityHierarchyNode)
        {
            return new HierarchyNodeModel(workspaceEntityHierarchyNode);
        }
        if (node is EntityHierarchyNode entityHierarchyNode)
        {
            return new HierarchyNodeModel(entityHierarchyNode);
        }

        return new HierarchyNodeModel(node);
    }
}
