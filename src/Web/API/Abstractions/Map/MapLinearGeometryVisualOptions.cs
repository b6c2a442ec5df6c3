namespace Lordetro.Em2s.Application.Web.API.Abstractions.Map;

/// <summary>
/// Line geometry options.
/// </summary>
public class MapLinearGeometryVisualOptions : MapGeometryVisualOptions
{
    /// <inheritdoc cref="LineStyle"/>
    public LineStyle LineStyle { get; init; }
    /// <summary>
    /// Line size.
    /// </summary>
    public int LineWidth { get; init; } = 1;
}
