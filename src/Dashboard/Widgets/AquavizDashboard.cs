/*
 * Full dashboard, adding a lock flag, optional grid options and its pages to the summary data;
 * pages start as an empty list.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets;

public class AquavizDashboard : AquavizDashboardInfo
{
    public const int MaxColumns = 10;

    public AquavizDashboard()
        : this(Guid.NewGuid())
    {
    }

    public AquavizDashboard(Guid id)
        : base(id)
    {
        Pages = new List<DashboardPage>();
    }

    public bool IsLocked { get; set; }

    public GridOptionsBase? GridOptions { get; set; }

    public ICollection<DashboardPage> Pages { get; init; }
}
