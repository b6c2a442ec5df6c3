namespace Lordetro.Em2s.Application.Authorization;

/// <summary>
/// A hierarchy node on which profile permissions are checked, known by its id.
/// </summary>
/// <param name="Id">The node unique identifier.</param>
public sealed record SecurableHierarchyNode(Guid Id)
{
    /// <summary>
    /// Lets a node id be passed where a <see cref="SecurableHierarchyNode"/> is expected.
    /// </summary>
    public static implicit operator SecurableHierarchyNode(Guid id) => new(id);
}
