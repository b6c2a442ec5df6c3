/*
 * Fluent builder for a single page. The page starts with an empty name and description and the
 * grid container. Each With or Add call changes that page and returns the builder, and Build hands
 * back the page itself, not a copy.
 */
using System.Diagnostics.CodeAnalysis;

namespace Lordetro.Em2s.Application.Dashboard.Widgets;

public class DashboardPageBuilder
{
    private readonly DashboardPage dashboardPage;

    private DashboardPageBuilder()
    {
        // Id and ColumnCount aren't set here, so built pages keep Guid.Empty and zero.
        dashboardPage = new DashboardPage
        {
            Name = string.Empty,
            Description = string.Empty,
            ContainerTypeName = ContainerTypes.Grid
        };
    }

    public static DashboardPageBuilder DashboardPage => new();

    [SuppressMessage("Major Code Smell", "S2325:Methods and properties that don\'t access instance data should be static", Justification = "Necessary for chaining methods")]
    public DashboardPageBuilder AddWidget(params Widget[] widgets)
    {
        // Widgets are appended in argument order; calling with no arguments adds none.
        foreach (Widget widget in widgets)
        {            
            dashboardPage.Widgets.Add(widget);
        }

        return this;
    }

    public DashboardPage Build()
    {
        return dashboardPage;
    }

    public DashboardPageBuilder WithContainerType(string containerType)
    {
        dashboardPage.ContainerTypeName = containerType;
        return this;
    }

    public DashboardPageBuilder WithDescription(string description)
    {
        dashboardPage.Description = description;
        return this;
    }

    public DashboardPageBuilder WithName(string name)
    {
        dashboardPage.Name = name;
        return this;
    }
}
