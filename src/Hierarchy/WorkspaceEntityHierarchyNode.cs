using FendaVia.Em2s.Hierarchies;
using Lordetro.Em2s.Application.TimeSeries;

namespace Lordetro.Em2s.Application.Hierarchy;

/// <summary>
/// A workspace node standing for an entity, which may carry the data source its values are read
/// from (a time series node does).
/// </summary>
public class WorkspaceEntityHierarchyNode : EntityHierarchyNode, IDataSourceHierarchyNode
{
    /// <summary>
    /// Creates the node of <paramref name="entity"/>.
    /// </summary>
    /// <param name="entity">The entity the node stands for.</param>
    /// <param name="dataSource">The data source of the node, if any.</param>
    /// <param name="entityPropertyDisplayName">The display name of the property the entity is reached
    /// through, shown before the entity name when it differs from it.</param>
    public WorkspaceEntityHierarchyNode(EntityBase entity, DataSource? dataSource = null, LocalizableString? entityPropertyDisplayName = null)
        : base(entity)
    {
        DataSource = dataSource!;
        EntityPropertyDisplayName = entityPropertyDisplayName;
    }

    /// <inheritdoc />
    public DataSource DataSource { get; private set; }

    /// <summary>The display name of the property the entity is reached through, or null.</summary>
    public LocalizableString? EntityPropertyDisplayName { get; }

    /// <summary>Replaces the data source of the node.</summary>
    public void SetDataSource(DataSource dataSource)
    {
        ValidationHelper.IsNotNull(dataSource, nameof(dataSource));
        DataSource = dataSource;
    }
}
