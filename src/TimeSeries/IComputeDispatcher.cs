using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.TimeSeries;

namespace Lordetro.Em2s.Application.TimeSeries;

/// <summary>
///     Defines an interface for a dispatcher of computation algorithms, scheduled in the Directed Acyclic Graph (DAG) of
///     algorithms.
///     Make sure to dispose the dispatcher only after the last call to Flush() returns.
/// </summary>
/// <remarks>
///     <see cref="IComputeDispatcher" /> implements <see cref="IDisposable" /> to manage the lifecycle of its internal resources.
///     For optimal performance, the <see cref="ExecuteDispatcher" /> method is designed to be called asynchronously,
///     allowing computation to proceed independently. The <see cref="Flush" /> method should be called to retrieve results
///     and ensure all computations are completed before disposing the object.
///     Proper disposal of the <see cref="Dispose" /> object guarantees that resources are released safely and efficiently.
/// </remarks>
public interface IComputeDispatcher : IDisposable
{
    /// <summary>
    ///     Appends an observed compute process
    /// </summary>
    /// <param name="startTime">The start time</param>
    /// <param name="endTime">The end time</param>
    /// <param name="timeSeries">
    ///     The time series to compute with the computation algorithms previously declared in msgprod or
    ///     SetComputeAlgorithms()
    /// </param>
    void AppendObservedCompute(DateTime startTime, DateTime endTime,
        IEnumerable<ITimeSeriesBase> timeSeries);

    /// <summary>
    ///     Appends a forecast compute process
    /// </summary>
    /// <param name="startTime">The start time</param>
    /// <param name="endTime">The end time</param>
    /// <param name="outputForecastTime">The time the forecasted data (in the forecaster) are produced</param>
    /// <param name="timeSeries">
    ///     The time series to compute with the computation algorithms previously declared in msgprod or
    ///     SetComputeAlgorithms()
    /// </param>
    void AppendForecastCompute(DateTime startTime, DateTime endTime, DateTime outputForecastTime,
        IEnumerable<ITimeSeriesBase> timeSeries);

    /// <summary>
    ///     Executes all the computes
    /// </summary>
    /// <param name="timeSeriesDispatcherStartInfo">Computation execution options.</param>
    void ExecuteDispatcher(ComputeOptionsBase timeSeriesDispatcherStartInfo);

    /// <summary>
    ///     Retrieves computation results. This method blocks until all children steps have finished processing and returns
    ///     eventual error in children step to parent objects.
    /// </summary>
    ComputeResults[] Flush();
}
