/*
 * Positional record holding three timestamps for a report period; it checks no ordering between
 * them.
 */
namespace Lordetro.Em2s.Application.Reporting.Dynamic;

public record DynamicReportGenerationPeriod(
    DateTime StartTime,
    DateTime ApplicationTime,
    DateTime EndTime);
