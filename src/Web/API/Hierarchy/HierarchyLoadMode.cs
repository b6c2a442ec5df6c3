using System.Text.Json.Serialization;

namespace Lordetro.Em2s.Application.Web.API.Hierarchy;

/// <summary>
/// Describes the modes used to load a hierarchy view.
/// </summary>
[JsonConverter(typeof(JsonStringEnumConverter))]
public enum HierarchyLoadMode
{
    /// <summary>
    /// All the nodes of the hierarchy are fetched.
    /// </summary>
    Eager,

    /// <summary>
    /// The nodes are fetched progressively.
    /// </summary>
    Lazy
}
