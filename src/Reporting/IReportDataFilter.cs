using FendaVia.Em2s;
using FendaVia.Em2s.TimeSeries;

namespace Lordetro.Em2s.Application.Reporting;

/// <summary>
/// Defines a data filter used in reporting data sources.<br/>
/// </summary>
public interface IReportDataFilter
{
    /// <summary>
    /// Gets the unique identifier of the filter.<br/>
    /// This ID is also used for localization.
    /// </summary>
    string Id { get; }

    /// <summary>
    /// Gets the localizable display name of the filter, intended to be shown in the user interface.
    /// </summary>
    LocalizableString DisplayName { get; }
}
