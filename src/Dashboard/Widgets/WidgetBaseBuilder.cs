/*
 * Base for fluent builders: it creates a new T and returns that same object from Build.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets;

public class WidgetBaseBuilder<T> where T : new()
{
    protected WidgetBaseBuilder()
    {
        Widget = new T();
    }

    protected T Widget { get; set; }

    public T Build()
    {
        return Widget;
    }
}
