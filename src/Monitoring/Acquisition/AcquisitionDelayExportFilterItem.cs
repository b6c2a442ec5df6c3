/*
 * Export filter item for acquisition delay statuses; it adds no members to its generic base
 * record.
 */
using Lordetro.Em2s.Application.Monitoring.Acquisition;

namespace Lordetro.Em2s.Application.Monitoring.Acquisition;

public record AcquisitionDelayExportFilterItem : AcquisitionExportFilterItemModel<AcquisitionDelayStatus>
{

}
