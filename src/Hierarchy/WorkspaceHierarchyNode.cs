using System;
using System.Collections.Generic;
using FendaVia.Em2s;
using FendaVia.Em2s.Hierarchies;

namespace Lordetro.Em2s.Application.Hierarchy
{
    /// <summary>
    /// Represents a hierarchy node within the workspace tree.
    /// </summary>
    public class WorkspaceHierarchyNode : HierarchyNode
    {
        /// <summary>
        /// Copies the name, children and id of the source, so the new node has the same identity.
        /// </summary>
        public WorkspaceHierarchyNode(HierarchyNode hierarchyNode)
            : base(hierarchyNode.Name, hierarchyNode.Children!, hierarchyNode.Id)
        {
        }

        /// <summary>
        /// Creates an instance of the hierarchy node
        /// </summary>
        /// <param name="name">The name of the node</param>
        /// <param name="id">The id of the node</param>
        public WorkspaceHierarchyNode(
            LocalizableString name,
            Guid? id = null)
            : base(name, id)
        {
        }

        /// <summary>
        /// Creates an instance of the hierarchy node
        /// </summary>
        /// <param name="name">The name of the node</param>
        /// <param name="children">The children of the node</param>
        /// <param name="id">The id of the node</param>
        public WorkspaceHierarchyNode(
            LocalizableString name,
            IReadOnlyList<HierarchyNode> children,
            Guid? id = null)
            : base(name, children, id)
        {
        }

        /// <summary>
        /// Returns this so calls can be chained, for example node.AddChild(a).AddChild(b).
        /// </summary>
        public WorkspaceHierarchyNode AddChild(HierarchyNode child)
        {
            AppendChild(child);
            return this;
        }

        /// <summary>
        /// Add multiple children to the node.
        /// </summary>
        /// <param name="children">The children to add to the node</param>
        public WorkspaceHierarchyNode AddChildren(IEnumerable<HierarchyNode> children)
        {
            // Children are appended in enumeration order. If enumeration throws, the children
            // already added stay on the node.
            foreach (var child in children)
            {
                AddChild(child);
            }

            return this;
        }
    }
}
