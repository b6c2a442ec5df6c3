namespace Lordetro.Em2s.Application.Hierarchy;

/// <summary>
/// Marks a data-source provider as a default one: among the providers that fit a node, the default
/// ones are tried last.
/// </summary>
public interface IDefaultHierarchyNodeDataSourceProvider
{
}
