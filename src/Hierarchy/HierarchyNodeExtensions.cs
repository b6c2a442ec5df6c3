/*
 * Extension helpers for hierarchy nodes. They store identifier tags in one semicolon-joined
 * attribute, attach or tag scalar time-series data sources on workspace entity nodes, and build
 * child nodes recursively from a map of parent Id to child entities. Methods returning the node
 * return the same instance, so calls can be chained.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FendaVia.Em2s;
using FendaVia.Em2s.Hierarchies;
using FendaVia.Em2s.TimeSeries;
using Lordetro.Em2s.Application.TimeSeries;

namespace Lordetro.Em2s.Application.Hierarchy;

public static class HierarchyNodeExtensions
{
    private const string IdentifierTags = "Em2sIdentifierTags";
    private const string JoinString = ";";
    private const char JoinChar = ';';

    public static void AddIdentifierTags(this HierarchyNode node, params string[] tags)
    {
        var resultTagList = Array.Empty<string>();
        if (node.Attributes.TryGetValue(IdentifierTags, out var value))
        {
            // Existing tags are kept and the new ones appended: a stored "a;b" plus tag "c"
            // becomes "a;b;c". Duplicates are not removed.
            resultTagList = value.Split(JoinChar);
        }

        value = string.Join(JoinString, resultTagList.Concat(tags));
        node.Attributes[IdentifierTags] = value;
    }

    public static IReadOnlyCollection<string> GetIdentifierTags(this HierarchyNode node)
    {
        var resultTagList = Array.Empty<string>();
        if (node.Attributes.TryGetValue(IdentifierTags, out var value))
        {
            // Returns an empty array when the attribute is absent.
            resultTagList = value.Split(JoinChar);
        }

        return resultTagList;
    }

    /// <summary>
    ///     Used in controllers to modify the datasource (which is set to DataSource deserialization from xml) after its
    ///     instantiated
    /// </summary>
    public static T CustomizeScalarDataSources<T>(this T node, IServiceProvider serviceProvider) where T : HierarchyNode
    {
        // If no factory is registered, the node is returned unchanged.
        var dsFactory = serviceProvider.GetService(typeof(Func<ScalarTimeSeries, ScalarDataSource>)) as Func<ScalarTimeSeries, ScalarDataSource>;
        if (dsFactory == null)
        {
            return node;
        }

        // The walk starts at the node's children, so the node itself is never given a new data
        // source. Only workspace entity nodes whose entity is a ScalarTimeSeries are selected.
        var workspaceEntityHierarchyNodes = node.Children.RecursiveSelect(a => a.Children)
            .OfType<WorkspaceEntityHierarchyNode>().Where(n => n.Entity is ScalarTimeSeries);

        foreach (var wsHNode in workspaceEntityHierarchyNodes)
        {
            var dataSource = dsFactory(wsHNode.Entity as ScalarTimeSeries);
            // A null from the factory leaves the node's current data source in place.
            if (dataSource != null)
            {
                wsHNode.SetDataSource(dataSource);
            }
        }

        return node;
    }

    /// <summary>
    ///     to enable  subclasses to  be configured with assigning the identifier to data source
    /// </summary>
    public static T SetIdentifierInDataSource<T>(this T node) where T : HierarchyNode
    {
        // This does nothing for other node types or for data sources that are not scalar.
        if (node is WorkspaceEntityHierarchyNode workspaceEntityHierarchyNode)
        {
            if (workspaceEntityHierarchyNode.DataSource is ScalarDataSource scalarDataSource)
            {
                scalarDataSource.TimeSeriesId = node.Id;
            }
        }

        return node;
    }

    public static VirtualRootHierarchyNode CreateDefaultRootNode(IReadOnlyList<HierarchyNode> children)
    {
        return new VirtualRootHierarchyNode(children);
    }

    public static EntityHierarchyNode AddChildrenFromParentField(this EntityHierarchyNode node,
        Dictionary<Guid, EntityBase[]> hierarchyByParentField)
    {
        // Each child entity becomes a new node whose own children are looked up by that entity's
        // Id, so recursion ends only when an Id has no entry. For example, {P:[C1,C2], C1:[G]}
        // yields P→C1→G and P→C2.
        if (hierarchyByParentField.TryGetValue(node.Entity.Id, out var children))
        {
            foreach (var child in children.Select(child =>
                         AddChildrenFromParentField(new EntityHierarchyNode(child), hierarchyByParentField)))
            {
                node.AppendChild(child);
            }
        }

        return node;
    }
}
