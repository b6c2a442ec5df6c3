namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.XyChart;

/// <summary>
/// Represents a base class for templates of XyChart axes.
/// </summary>
public abstract class XyChartAxisTemplateBase : RepeatableTemplateBase
{
    /// <summary>
    /// Gets or sets the data source.
    /// </summary>
    public DataSourceReferenceTemplate DataSource { get; init; }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    public string Name { get; init; }
}
