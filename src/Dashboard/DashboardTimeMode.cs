/*
 * Selects a dashboard's time basis: application time or period time.
 */
namespace Lordetro.Em2s.Application.Dashboard;

public enum DashboardTimeMode
{
    ApplicationTime, PeriodTime
}
