using Lordetro.Em2s.Application.Dashboard.Widgets;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template;

/// <summary>
/// Represents the base class of a grid options template. This class is the abstract base for grid options templates
/// within the dashboard generation process. 
/// It serves as the input for the Dashboard creation via template, providing the necessary settings 
/// for configuring the behavior and appearance of the grid.
/// </summary>
public abstract class GridOptionsTemplateBase
{
    /// <summary>
    /// Gets or sets the margin between widget on the grid.
    /// </summary>
    public int Margin { get; set; }

    /// <summary>
    /// Builds the grid options.
    /// </summary>
    /// <returns>A built <see cref="GridOptionsBase"/>.</returns>
    public abstract GridOptionsBase Build();
}
