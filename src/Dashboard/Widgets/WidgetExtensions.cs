/*
 * Converts a chart period and count to whole seconds, treating a month as 31 days, a year as 365
 * days, and any other period value as 7 days per unit.
 */
using Lordetro.Em2s.Application.Dashboard.Widgets.Chart;

namespace Lordetro.Em2s.Application.Dashboard.Widgets;

internal static class WidgetExtensions
{
    private const int DaysInMonth = 31;
    private const int DaysInWeek = 7;
    private const int DaysInYear = 365;

    /// <summary>
    /// For example, Hours with 2 gives 7200 and Months with 1 gives 2678400; Convert.ToInt32 throws
    /// OverflowException once the total passes int.MaxValue, as it does for Years with 69.
    /// </summary>
    internal static int CalculateTimeInSeconds(ChartPeriodType periodType, int periodDuration) =>
        periodType switch
        {
            ChartPeriodType.Minutes => Convert.ToInt32(TimeSpan.FromMinutes(periodDuration).TotalSeconds),
            ChartPeriodType.Hours => Convert.ToInt32(TimeSpan.FromHours(periodDuration).TotalSeconds),
            ChartPeriodType.Days => Convert.ToInt32(TimeSpan.FromDays(periodDuration).TotalSeconds),
            ChartPeriodType.Months =>
                Convert.ToInt32(TimeSpan.FromDays(DaysInMonth * periodDuration).TotalSeconds),
            ChartPeriodType.Years => Convert.ToInt32(TimeSpan.FromDays(DaysInYear * periodDuration).TotalSeconds),
            _ => Convert.ToInt32(TimeSpan.FromDays(DaysInWeek * periodDuration).TotalSeconds),
        };
}
