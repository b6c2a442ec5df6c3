using System;

namespace Lordetro.Em2s.Application.Monitoring.Acquisition;

/// <summary>
/// Setters are internal, so only this assembly fills in the delay data.
/// </summary>
public class AcquisitionDelayInfo
{
    /// <summary>
    /// Duration since last value.
    /// </summary>
    public TimeSpan? DurationSinceLastValue { get; internal set; }

    /// <summary>
    /// Acquisition Delay Status.
    /// </summary>
    public AcquisitionDelayStatus AcquisitionDelayStatus { get; internal set; }
}
