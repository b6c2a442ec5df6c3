/*
 * Ways chart series can stack, none, normal or percent, each with lowercase EnumMember text for
 * the converter on the type.
 */
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using Lordetro.Em2s.Application.BuildingBlocks.Json;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart;

[JsonConverter(typeof(JsonEnumMemberConverter))]
public enum ChartStackingType
{
    [EnumMember(Value = "none")]
    None,

    [EnumMember(Value = "normal")]
    Normal,

    [EnumMember(Value = "percent")]
    Percent
}
