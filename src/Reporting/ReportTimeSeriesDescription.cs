/*
 * Describes a reporting time series and its parent as immutable records with defaulted metadata,
 * and builds a flagged description for a series that cannot be resolved.
 */
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Reporting;

public record ReportTimeSeriesDescription(
    string Name,
    string Description = "",
    string Mnemonic = "",
    string UnitSymbol = "",
    string Quantity = "",
    string Path = "",
    ReportTimeSeriesParentDescription Parent = null!,
    int DecimalPlaces = 2,
    string QuantityId = "",
    string StorageUnitId = "",
    string ReportUnitId = "")
{
    /// <summary>
    /// Only CreateErrorDescription sets this to false, because the private init stops any other
    /// code from clearing it.
    /// </summary>
    public bool Exists { get; private init; } = true;

    /// <summary>
    /// A null message falls back to the localized not-found text, which becomes the Name, while
    /// every other field keeps its default, including a null Parent.
    /// </summary>
    public static ReportTimeSeriesDescription CreateErrorDescription(string message = null!)
    {
        // Start off with a values that describe the time series was not found.
        var description = new ReportTimeSeriesDescription(message ?? ReportingResources.Report_TimeSeries_Not_Found)
        {
            Exists = false
        };

        // Return the error flagged description.
        return description;
    }
}

public record ReportTimeSeriesParentDescription(
    string Name,
    LocalizableString TypeName,
    string Description = "",
    string Mnemonic = "");
