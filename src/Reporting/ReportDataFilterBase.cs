/*
 * Abstract base giving report data filters an init-only identifier and localizable display name.
 */
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Reporting
{
    public abstract class ReportDataFilterBase : IReportDataFilter
    {
        public string Id { get; init; } = null!;

        public LocalizableString DisplayName { get; init; } = null!;
    }
}
