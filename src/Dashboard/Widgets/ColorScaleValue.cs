/*
 * One color range as read by ColorScale.GetColor: From inclusive, To exclusive.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets;

public class ColorScaleValue
{
    public double From { get; set; }

    public double To { get; set; }

    public string? Color { get; set; }
}
