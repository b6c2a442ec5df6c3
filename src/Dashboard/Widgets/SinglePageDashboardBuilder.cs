/*
 * Creates a read-only dashboard with one grid page added at construction. Both are kept in fields
 * and exposed only through explicit interface members, so callers reach them through
 * IDashboardBuilder or ISinglePageDashboardBuilder.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets;

public class SinglePageDashboardBuilder : ISinglePageDashboardBuilder, IDashboardBuilder
{
    private readonly AquavizDashboard dashboard;
    private readonly DashboardPage page;

    private SinglePageDashboardBuilder()
    {
        this.dashboard = new AquavizDashboard();
        this.page = new DashboardPage
        {
            ContainerTypeName = ContainerTypes.Grid,
        };
        this.dashboard.IsReadOnly = true;
        this.dashboard.Pages.Add(this.page);
    }

    public static SinglePageDashboardBuilder NewDashboard => new SinglePageDashboardBuilder();

    AquavizDashboard IDashboardBuilder.GetUnderlyingInstance() => this.dashboard;

    DashboardPage ISinglePageDashboardBuilder.GetUniquePage() => this.page;
}
