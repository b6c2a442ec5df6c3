using Lordetro.Em2s.Application.Dashboard.Widgets;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template;

/// <summary>
/// Represents options for a user custom grid. This class is used to configure the behavior 
/// of the grid within the dashboard.
/// </summary>
public class UserCustomGridOptionsTemplate : GridOptionsTemplateBase
{
    /// <summary>
    /// Gets or sets the cell resolution. A value of 1 means the cell width is adjusted as small as possible to fit
    /// exactly the widget width. A value of 2 means the cell width is adjusted as small as possible to offer
    /// double the widget width. A value of 3 means the cell width is adjusted as small as possible to offer
    /// triple the widget width.
    /// </summary>
    public int Resolution { get; set; }

    /// <summary>
    /// Builds the custom grid options.
    /// </summary>
    /// <returns>A built <see cref="GridOptionsBase"/>.</returns>
    public override GridOptionsBase Build()
    {
        // Resolution is passed unchecked, so zero or a negative value reaches the builder as it
        // is.
        return UserCustomGridOptionsBuilder.UserCustomGridOptions.WithMargin(Margin)
            .WithResolution(Resolution)
            .Build();
    }
}
