/*
 * Base builder for dashboard widgets: it starts each widget with a new id and a 2 by 2 grid
 * position at X 0, Y 0, and sets name, description, position and size.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets;

public class WidgetBuilder : WidgetBaseBuilder<Widget>
{
    private const int DefaultGridPosition = 2;

    protected WidgetBuilder()
    {
        // Replaces the instance the base constructor created, because a plain new Widget has a
        // null GridPosition.
        Widget = new Widget
        {
            GridPosition = new GridPosition(),
            Id = Guid.NewGuid()
        };

        Widget.GridPosition.Cols = Widget.GridPosition.Rows = DefaultGridPosition;
    }

    public static WidgetBuilder EmptyWidget => new WidgetBuilder();

    /// <summary>
    /// These methods return WidgetBuilder, not the subclass, so any subclass With calls must come
    /// earlier in a chain.
    /// </summary>
    public WidgetBuilder WithName(string name)
    {
        Widget.Name = name;
        return this;
    }

    public WidgetBuilder WithDescription(string description)
    {
        Widget.Description = description;
        return this;
    }

    public WidgetBuilder WithPosition(int x, int y)
    {
        Widget.GridPosition!.X = x;
        Widget.GridPosition.Y = y;
        return this;
    }

    public WidgetBuilder WithSize(int width, int height)
    {
        Widget.GridPosition!.Cols = width;
        Widget.GridPosition.Rows = height;
        return this;
    }
}
