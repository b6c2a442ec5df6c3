using Lordetro.Em2s.Application.Dashboard.Widgets;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template;

/// <summary>
/// Represents the template for fit grid options. This class is used as input for
/// your Dashboard creation via a template. It configures the behavior of the grid within the dashboard.
/// </summary>
public class FitGridOptionsTemplate : GridOptionsTemplateBase
{
    /// <summary>
    /// Gets or sets the maximum number of columns.
    /// </summary>
    public int? MaxCols { get; set; }

    /// <summary>
    /// Gets or sets the maximum number of rows.
    /// </summary>
    public int? MaxRows { get; set; }

    /// <summary>
    /// Gets or sets the minimum number of columns.
    /// </summary>
    public int? MinCols { get; set; }

    /// <summary>
    /// Gets or sets the minimum number of rows.
    /// </summary>
    public int? MinRows { get; set; }

    /// <summary>
    /// Gets or sets a boolean indicating whether to define a fixed row count.
    /// </summary>
    public bool SetGridSize { get; set; }

    /// <summary>
    /// Builds the fit grid options.
    /// </summary>
    /// <returns>A built <see cref="GridOptionsBase"/>.</returns>
    public override GridOptionsBase Build()
    {
        // Each nullable bound is handed to the builder as it stands, so a template that leaves a
        // bound unset passes null and the builder decides the effect. Margin comes from the shared
        // base, so every grid type is given the same margin setting.
        return FitGridOptionsBuilder.FitGridOptions.WithMargin(Margin)
            .WithMinCols(MinCols)
            .WithMaxCols(MaxCols)
            .WithMinRows(MinRows)
            .WithMaxRows(MaxRows)
            .WithSetGridSize(SetGridSize)
            .Build();
    }
}
