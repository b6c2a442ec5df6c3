using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Lordetro.Em2s.Application.Monitoring.Acquisition;

/// <summary>
///     Service dedicated to acquisition healthiness.
/// </summary>
public interface IAcquisitionService
{
    /// <summary>
    ///     Retrieve acquisition by criteria.
    /// </summary>
    /// <param name="criteria">Query criteria including pagination information.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns></returns>
    Task<IEnumerable<AcquisitionModel>> GetAcquisitionsAsync(AcquisitionCriteriaModel criteria,
        CancellationToken cancellationToken);

    /// <summary>
    ///     Exports acquisition to the specified stream.
    /// </summary>
    /// <param name="stream">Target stream.</param>
    /// <param name="criteria">Export criteria.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns></returns>
    Task<string> ExportAcquisitionsAsync(Stream stream, AcquisitionExportCriteriaModel criteria,
        CancellationToken cancellationToken);
}
