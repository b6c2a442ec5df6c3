using System.Text.Json.Serialization;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu;

/// <summary>
///     Represents the available device types for the client application.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum DeviceType
{
    /// <summary>
    /// Serialized by name through JsonStringEnumConverter. Handset is zero and the default.
    /// </summary>
    Handset,

    Tablet,

    Web
}
