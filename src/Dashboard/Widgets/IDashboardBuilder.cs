/*
 * Build is a default interface method, so it can be called only through the interface type.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets;

public interface IDashboardBuilder
{
    public AquavizDashboard Build() => GetUnderlyingInstance();

    AquavizDashboard GetUnderlyingInstance();
}
