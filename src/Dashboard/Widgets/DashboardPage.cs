/*
 * A page of widgets laid out in a container, grid by default, with an empty widget list; Id stays
 * Guid.Empty and ColumnCount stays zero unless set.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets;

public class DashboardPage
{
    public DashboardPage()
    {
        Widgets = new List<Widget>();
        ContainerTypeName = ContainerTypes.Grid;
    }

    public string ContainerTypeName { get; set; }

    public Guid Id { get; set; }

    public int ColumnCount { get; set; }

    public string? Description { get; set; }

    public string? Name { get; set; }

    public ICollection<Widget> Widgets { get; init; }
}
