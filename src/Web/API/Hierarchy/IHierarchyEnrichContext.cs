/*
 * Read-only view giving hierarchy code typed attributes, tags, view context and services.
 */
namespace Lordetro.Em2s.Application.Web.API.Hierarchy;

using System;
using Lordetro.Em2s.Application.Hierarchy;

/// <summary>
/// The out modifier lets a context over a derived attribute type stand in for a base-typed one.
/// </summary>
public interface IHierarchyEnrichContext<out TAttribute> where TAttribute: FendaVia.Em2s.Attributes
{
    [Obsolete("Use filter constructor injection instead.")]
    IServiceProvider ServiceProvider { get; }
    TAttribute Attributes { get; }

    Tags Tags { get; }
    public HierarchyViewContext ViewContext { get; }
}
