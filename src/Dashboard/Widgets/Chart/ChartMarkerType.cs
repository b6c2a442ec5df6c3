/*
 * Lists the marker shapes a chart series can use; each member pairs with lowercase EnumMember text
 * for the JsonEnumMemberConverter set on the type.
 */
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using Lordetro.Em2s.Application.BuildingBlocks.Json;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart;

[JsonConverter(typeof(JsonEnumMemberConverter))]
public enum ChartMarkerType
{
    [EnumMember(Value = "none")]
    None,
    [EnumMember(Value = "auto")]
    Auto,
    [EnumMember(Value = "circle")]
    Circle,
    [EnumMember(Value = "square")]
    Square,
    [EnumMember(Value = "diamond")]
    Diamond,
    [EnumMember(Value = "triangle")]
    Triangle,
    /// <summary>
    /// The text form is hyphenated, unlike the member name.
    /// </summary>
    [EnumMember(Value = "triangle-down")]
    TriangleDown,
}
