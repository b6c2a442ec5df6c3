/*
 * Fetches custom column values for one entity as of a given current time, asynchronously and
 * cancellable.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Monitoring.Acquisition;

public interface IAcquisitionCustomColumnManager
{
    Task<AcquisitionTimeSeriesColumnValues> GetColumnValuesAsync(EntityBase entity, DateTime currentTime,
        CancellationToken cancellationToken);
}
