/*
 * Dashboard builder limited to one page, which GetUniquePage returns.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets;

public interface ISinglePageDashboardBuilder : IDashboardBuilder
{
    DashboardPage GetUniquePage();
}
