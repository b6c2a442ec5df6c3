/*
 * A dashboard widget whose untyped Configuration holds a type-specific object, set together with
 * WidgetTypeName by each builder.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets;

public class Widget
{
    public string? Description { get; set; }

    public object? Configuration { get; set; }

    public GridPosition? GridPosition { get; set; }

    public Guid Id { get; set; }

    public string? Name { get; set; }

    public string? WidgetTypeName { get; set; }
}
