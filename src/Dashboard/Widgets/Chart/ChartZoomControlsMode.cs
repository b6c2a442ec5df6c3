/*
 * Zoom control modes, each with lowercase EnumMember text for the JSON converter.
 */
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using Lordetro.Em2s.Application.BuildingBlocks.Json;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart;

[JsonConverter(typeof(JsonEnumMemberConverter))]
public enum ChartZoomControlsMode
{
    [EnumMember(Value = "normal")]
    Normal,

    /// <summary>
    /// Serialized text is "realtime", with no capital T.
    /// </summary>
    [EnumMember(Value = "realtime")]
    RealTime
}
