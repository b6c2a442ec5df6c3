using System.Text.Json.Serialization;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Map;

/// <summary>
///     Represents the available line styles.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum LineStyle
{
    /// <summary>
    ///     A solid line
    /// </summary>
    Solid,

    /// <summary>
    ///     A dash line.
    /// </summary>
    Dash,

    /// <summary>
    ///     A dotted line.
    /// </summary>
    Dot
}
