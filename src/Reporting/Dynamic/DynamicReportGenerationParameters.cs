/*
 * Groups a hierarchy node, a period and a report format into one record whose properties are set
 * only at initialization.
 */
namespace Lordetro.Em2s.Application.Reporting.Dynamic;

using FendaVia.Em2s.Hierarchies;

public record DynamicReportGenerationParameters
{
    #region Properties

    public EntityHierarchyNode EntityNode { get; init; }
    public DynamicReportGenerationPeriod Period { get; init; }
    public DynamicReportFormat Format { get; init; }

    #endregion
}
