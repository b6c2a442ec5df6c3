using FendaVia.Em2s.Hierarchies;

namespace Lordetro.Em2s.Application.Hierarchy;

/// <summary>
///     A defines an interface for creating hierarchy views.
/// </summary>
public interface IHierarchyViewFactory
{
    /// <summary>
    ///     Creates a hierarchy view.
    /// </summary>
    /// <param name="options">Hierarchy view creation options.</param>
    /// <returns></returns>
    IHierarchyView Create(HierarchyViewCreateOptions options);
}
