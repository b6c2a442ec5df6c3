/*
 * Generation context that adds a hierarchy node id, which only code in the same assembly can set.
 */
using System;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template
{
    public class DashboardGenerationContext : GenerationContextBase
    {
        public Guid HierarchyNodeId { get; private set; }

        internal void SetHierarchyNodeId(Guid hierarchyNodeId)
        {
            this.HierarchyNodeId = hierarchyNodeId;
        }
    }
}
