namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart;

/// <summary>
///     Describes different behaviors of the Chart widget's toolbar.
/// </summary>
public enum ChartToolbarVisibility
{
    /// <summary>
    /// Hidden is zero and therefore the default toolbar behavior.
    /// </summary>
    Hidden,
    Visible,
    Collapsed
}
