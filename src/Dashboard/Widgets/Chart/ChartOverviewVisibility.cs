using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using Lordetro.Em2s.Application.BuildingBlocks.Json;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart;

/// <summary>
/// Hidden is zero, so a default-initialized value reads as Hidden. The strings come from
/// EnumMember, including the camel-case "showOnZoom".
/// </summary>
[JsonConverter(typeof(JsonEnumMemberConverter))]
public enum ChartOverviewVisibility
{
    /// <summary>
    ///     Never display the overview axis.
    /// </summary>
    [EnumMember(Value = "hidden")]
    Hidden,

    /// <summary>
    ///     Always display the overview axis.
    /// </summary>
    [EnumMember(Value = "visible")]
    Visible,

    /// <summary>
    ///     Display the overview axis only if there is at least one non empty series displayed in the chart.
    /// </summary>
    [EnumMember(Value = "showOnZoom")]
    ShowOnZoom
}
