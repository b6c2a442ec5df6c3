using System;
using FendaVia.Em2s.Hierarchies;

namespace Lordetro.Em2s.Application.Reporting.Dynamic;

/// <summary>
///     Represents a dynamic report entity.
/// </summary>
public interface IDynamicReportEntity : IDynamicReportObject, IFormattable
{
    /// <summary>
    ///     Retrieves the entity hierarchy node corresponding to this dynamic report entity,
    /// </summary>
    EntityHierarchyNode EntityNode { get; }

    /// <summary>
    ///     Retrieves the hierarchy node property corresponding to the specified name,
    /// </summary>
    /// <param name="propertyName">The property name.</param>
    /// <returns></returns>
    IDynamicReportObject this[string propertyName] { get; }
}
