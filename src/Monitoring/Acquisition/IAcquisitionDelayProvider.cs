using System;
using FendaVia.Em2s.TimeSeries;

namespace Lordetro.Em2s.Application.Monitoring.Acquisition;

/// <summary>
///     Defines an interface for creating an instance of an <see cref="AcquisitionDelayInfo" />.
/// </summary>
public interface IAcquisitionDelayProvider
{
    /// <summary>
    ///     Returns an <see cref="AcquisitionDelayInfo" /> instance based on the provided parameters.
    /// </summary>
    /// <param name="time">
    ///     Contextual time used to compare with the last time series value time,
    ///     this represents the current time.
    /// </param>
    /// <param name="timeSeries">
    ///     Time series measured. <br />
    ///     We use this time series last value for comparison.
    /// </param>
    /// <returns>
    ///     A new instance of an <see cref="AcquisitionDelayInfo" />.
    /// </returns>
    AcquisitionDelayInfo GetAcquisitionDelayInfo(DateTime time, TimeSeriesBase timeSeries);
}
