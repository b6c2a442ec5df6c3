/*
 * Chart option enums for JSON. The ones marked with JsonEnumMemberConverter carry a lower-case
 * EnumMember value on each member.
 */
using Lordetro.Em2s.Application.BuildingBlocks.Json;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart;

/// <summary>
/// Unlike the other enums here, this one has no converter attribute, so it does not go through
/// JsonEnumMemberConverter.
/// </summary>
public enum ChartGroupHeightType
{
    Small, Normal, Large, Custom
}

[JsonConverter(typeof(JsonEnumMemberConverter))]
public enum ChartGroupHeightFillModeType
{
    [EnumMember(Value = "auto")]
    Auto,

    [EnumMember(Value = "proportionally")]
    Proportionally
}

[JsonConverter(typeof(JsonEnumMemberConverter))]
public enum ChartGroupSizeType
{
    [EnumMember(Value = "fill")]
    Fill,
    [EnumMember(Value = "fixed")]
    Fixed
}

[JsonConverter(typeof(JsonEnumMemberConverter))]
public enum ChartGridLinesType
{
    [EnumMember(Value = "none")]
    None,
    [EnumMember(Value = "bands")]
    Bands,
    [EnumMember(Value = "lines")]
    Lines,
    /// <summary>
    /// Bandslines is written as one word, matching the member of the same name in
    /// ChartGridLinesTemplateType.
    /// </summary>
    [EnumMember(Value = "bandslines")]
    Bandslines
}


[JsonConverter(typeof(JsonEnumMemberConverter))]
public enum ChartDashStyle
{
    [EnumMember(Value = "solid")]
    Solid,

    [EnumMember(Value = "dash")]
    Dash,

    [EnumMember(Value = "dot")]
    Dot
}
