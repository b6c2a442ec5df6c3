using FendaVia.Em2s.Hierarchies;
using Lordetro.Em2s.Application.Web.API.Abstractions.Hierarchy;

namespace Lordetro.Em2s.Application.Web.API.Hierarchy;

/// <summary>
/// Defines the base of an hierarchy node translator.
/// </summary>
public abstract class HierarchyNodeTranslatorBase
{
    /// <summary>
    /// Translates a node view to a node model.
    /// </summary>
    /// <param name="hierarchyNodeView">The node view to translate.</param>
    /// <param name="context">The translation context.</param>
    protected internal abstract HierarchyNodeModel TranslateToModel(HierarchyNodeView hierarchyNodeView,
        IHierarchyNodeTranslationContext context);
}
