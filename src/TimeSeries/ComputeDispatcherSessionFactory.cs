/*
 * Creates a fresh ComputeDispatcher on each call, and all of them share the one IComputeManager
 * given at construction. The delete flag is set through the initializer, after the constructor has
 * already opened the session's logging scope.
 */
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.TimeSeries;
using Microsoft.Extensions.Logging;

namespace Lordetro.Em2s.Application.TimeSeries
{
    public class ComputeDispatcherSessionFactory : IComputeDispatcherSessionFactory
    {
        private readonly IComputeManager computeManager;

        public ComputeDispatcherSessionFactory(IComputeManager computeManager)
        {
            this.computeManager = computeManager;
        }

        public IComputeDispatcher Create(ILogger logger, bool deleteExistingDataSamples, TimeSeriesDataContainer timeSeriesDataContainer = null)
        {
            return new ComputeDispatcher(computeManager, logger, timeSeriesDataContainer)
            {
                DeleteExistingDataSamples = deleteExistingDataSamples
            };
        }
    }
}
