/*
 * Creates a compute dispatcher from a logger, a delete-existing-samples flag and an optional data
 * container.
 */
using Microsoft.Extensions.Logging;
using FendaVia.Em2s.TimeSeries;

namespace Lordetro.Em2s.Application.TimeSeries;

public interface IComputeDispatcherSessionFactory
{
    IComputeDispatcher Create(ILogger logger, bool deleteExistingDataSamples, TimeSeriesDataContainer? timeSeriesDataContainer = null);
}
