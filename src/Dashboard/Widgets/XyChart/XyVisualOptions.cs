/*
 * Visual settings for an XY axis, holding a nullable color.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets.XyChart;

public class XyVisualOptions
{
    public string? Color { get; set; } = default;
}
