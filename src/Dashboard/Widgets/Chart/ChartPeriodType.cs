/*
 * Chart period units, declared from minutes up to years in increasing size; each carries lowercase
 * EnumMember text used by the JsonEnumMemberConverter on the type.
 */
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using Lordetro.Em2s.Application.BuildingBlocks.Json;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart;

[JsonConverter(typeof(JsonEnumMemberConverter))]
public enum ChartPeriodType
{
    [EnumMember(Value = "minutes")]
    Minutes,

    [EnumMember(Value = "hours")]
    Hours,

    [EnumMember(Value = "days")]
    Days,

    [EnumMember(Value = "weeks")]
    Weeks,

    [EnumMember(Value = "months")]
    Months,

    [EnumMember(Value = "years")]
    Years
}
