using Lordetro.Em2s.Application.Dashboard.Widgets;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template;

/// <summary>
/// Represents the template for fixed grid options. This class is used as input for
/// your Dashboard creation via a template. It configures the behavior of the grid within the dashboard.
/// </summary>
public class FixedGridOptionsTemplate : GridOptionsTemplateBase
{
    /// <summary>
    /// Gets or sets the column width.
    /// </summary>
    public int FixedColWidth { get; set; }

    /// <summary>
    /// Gets or sets the row height.
    /// </summary>
    public int FixedRowHeight { get; set; }

    /// <summary>
    /// Builds the fixed grid options.
    /// </summary>
    /// <returns>A built <see cref="GridOptionsBase"/>.</returns>
    public override GridOptionsBase Build()
    {
        // Column width and row height are plain integers, so a template that omits them passes
        // zero to the builder. Margin is applied before the fixed cell sizes.
        return FixedGridOptionsBuilder.FixedGridOptions.WithMargin(Margin)
            .WithColumnWidth(FixedColWidth)
            .WithRowHeight(FixedRowHeight)
            .Build();
    }
}
