namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.XyChart;

/// <summary>
/// Represents a template for an X axis of an XY chart.
/// </summary>
public class XyChartXAxisTemplate : XyChartAxisTemplateBase
{

}
