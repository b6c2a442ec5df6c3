using System.Collections.Generic;
using System.Threading.Tasks;
using FendaVia.Em2s.Hierarchies;

namespace Lordetro.Em2s.Application.Reporting.Dynamic;

/// <summary>
///     Defines a factory responsible for creating dynamic report entities.
/// </summary>
public interface IDynamicReportEntityFactory
{
    /// <summary>
    ///     Creates an instance of <see cref="IDynamicReportEntity" /> corresponding to the specified node.
    /// </summary>
    /// <param name="entityNode">The entity node to convert to a dynamic report entity.</param>
    /// <returns></returns>
    Task<IDynamicReportEntity> CreateAsync(EntityHierarchyNode entityNode);

    /// <summary>
    ///     Creates a collection of <see cref="IDynamicReportEntity" /> corresponding to each provided node.
    /// </summary>
    /// <param name="entityNodes">The entity nodes to converts to dynamic report entities.</param>
    /// <returns></returns>
    Task<IReadOnlyCollection<IDynamicReportEntity>> CreateAsync(IEnumerable<EntityHierarchyNode> entityNodes);
}
