/*
 * Returns the color of the first range holding value, From inclusive and To exclusive, else null.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets;

public class ColorScale
{
    public ICollection<ColorScaleValue>? Values { get; set; }

    public string? GetColor(double value)
    {
        return Values?
            .FirstOrDefault(r => r.From <= value && value < r.To)?
            .Color;
    }
}
