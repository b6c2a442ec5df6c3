namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu;

/// <summary>
/// Iframe content needed by the front
/// </summary>
public class IframeContent
{
    /// <summary>
    /// Url file
    /// </summary>
    public Uri Url { get; set; }

    /// <summary>
    /// show the hierarchy in front
    /// </summary>
    public bool ShowHierarchy { get; set; } = false;

    /// <summary>
    /// show the time managements service in front
    /// </summary>
    public bool ShowTimeSelector { get; set; } = false;
}
