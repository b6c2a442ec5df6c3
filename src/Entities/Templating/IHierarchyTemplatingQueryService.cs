/*
 * Asynchronous lookups that start from an entity hierarchy node: children or all descendants
 * filtered by entity type name and an optional discriminator, plus a data source by identifier.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lordetro.Em2s.Application.TimeSeries;
using FendaVia.Em2s.Hierarchies;

namespace Lordetro.Em2s.Application.Entities.Templating;

public interface IHierarchyTemplatingQueryService
{
    Task<IReadOnlyCollection<EntityHierarchyNode>> GetChildrenAsync(EntityHierarchyNode entityNode, string entityTypeName, string? discriminator = null);

    Task<IReadOnlyCollection<EntityHierarchyNode>> GetDescendantsAsync(EntityHierarchyNode entityNode, string entityTypeName, string? discriminator = null);

    /// <summary>
    /// The result is nullable, so a lookup can yield no data source.
    /// </summary>
    Task<ScalarDataSource?>GetScalarDataSourceAsync(EntityHierarchyNode entityNode, string identifier);
}
