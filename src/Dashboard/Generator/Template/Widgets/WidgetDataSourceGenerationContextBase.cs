namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets;

/// <summary>
/// Represents the base class for generation contexts involved in the creation of widget data sources. This class
/// serves as the foundation for managing the state and necessary information during the process of defining 
/// and generating data sources specific to widgets within the dashboard.
/// </summary>
public abstract class WidgetDataSourceGenerationContextBase : GenerationContextBase
{
}
