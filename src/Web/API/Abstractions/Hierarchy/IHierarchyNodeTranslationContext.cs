/*
 * Bundles what a hierarchy node translator works with: the hierarchy service, a view context, an
 * optional hierarchy name, the data source provider manager and the entity icon CSS classes.
 */
using System;
using FendaVia.Em2s.Hierarchies;
using Lordetro.Em2s.Application.Hierarchy;
using Lordetro.Em2s.Configuration.Services;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Hierarchy;

public interface IHierarchyNodeTranslationContext
{
    IHierarchyService HierarchyService { get; }
    
    [Obsolete("Use translator constructor injection instead.")]
    IServiceProvider ServiceProvider { get; }
    HierarchyViewContext Context { get; }
    /// <summary>
    /// Nullable, so callers must handle a missing name.
    /// </summary>
    string? HierarchyName { get; }
    IDataSourceProviderManager DataSourceProviderManager { get; }
    IEntitiesIconCssClassContainer EntitiesIconCssClassContainer { get; }
}
