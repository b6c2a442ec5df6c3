using Lordetro.Em2s.Application.Hierarchy;
using Lordetro.Em2s.Application.Web.API.Hierarchy;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Hierarchy;

/// <summary>
/// Filter to apply on <see cref="WorkspaceHierarchyNode"/>.
/// </summary>
public abstract class WorkspaceHierarchyNodeFilter : HierarchyNodeFilter<WorkspaceHierarchyNode>
{
}
