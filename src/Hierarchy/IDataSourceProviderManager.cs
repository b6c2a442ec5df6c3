/*
 * Chooses a data source provider from hierarchy name, view context and node type.
 */
using System;

namespace Lordetro.Em2s.Application.Hierarchy;

public interface IDataSourceProviderManager
{
    DataSourceProviderBase GetDataSourceProvider(string hierarchyName, HierarchyViewContext viewContext, Type hierarchyNodeType);
}
