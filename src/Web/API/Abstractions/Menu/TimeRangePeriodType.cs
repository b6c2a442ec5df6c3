using System.Text.Json.Serialization;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu;

/// <summary>
///     Represents the available time periods for a time range.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum TimeRangePeriodType
{
    /// <summary>
    /// Serialized by name through JsonStringEnumConverter. ChartPeriodType lists the same units
    /// separately.
    /// </summary>
    Minutes,

    Hours,

    Days,

    Weeks,

    Months,

    Years
}
