using System;

namespace Lordetro.Em2s.Application.Reporting.Dynamic;

/// <summary>
///     Represents an object used inside a dynamic report.
/// </summary>
public interface IDynamicReportObject : IFormattable
{
    /// <summary>
    ///     Retrieves a subpart of the current object.
    /// </summary>
    /// <param name="propertyName">The part to retrieve.</param>
    /// <returns>The subpart object.</returns>
    IDynamicReportObject this[string propertyName] { get; }

    /// <summary>
    ///     Retrieves a subpart of the current object.
    /// </summary>
    /// <param name="propertyName">The part to retrieve.</param>
    /// <returns>The subpart object.</returns>
    IDynamicReportObject GetValue(string propertyName);

    /// <summary>
    ///     Converts to string representation.
    /// </summary>
    /// <returns></returns>
    string ToString();
}
