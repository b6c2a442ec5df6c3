/*
 * Two chart overview modes, each tied to lowercase EnumMember text for the JSON converter.
 */
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using Lordetro.Em2s.Application.BuildingBlocks.Json;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart;

[JsonConverter(typeof(JsonEnumMemberConverter))]
public enum ChartOverviewMode
{
    [EnumMember(Value = "minimal")]
    Minimal,
    [EnumMember(Value = "full")]
    Full
}
