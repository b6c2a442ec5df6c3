using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Reporting;

/// <summary>
/// Represents a report type with a unique identifier and a display name.
/// </summary>
public interface IReportType
{
    /// <summary>
    /// Gets the unique identifier of the report type.
    /// This ID is also used for localization.
    /// </summary>
    string Id { get; }

    /// <summary>
    /// Gets the localized display name of the report type. Intended to be shown in the user interface.
    /// </summary>
    LocalizableString DisplayName { get; }
}
