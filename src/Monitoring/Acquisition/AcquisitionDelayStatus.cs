namespace Lordetro.Em2s.Application.Monitoring.Acquisition;

/// <summary>
/// Represents the status of acquisition delay.
/// </summary>
public enum AcquisitionDelayStatus
{
    /// <summary>
    /// Default value represents an error.
    /// </summary>
    Unknown,

    /// <summary>
    /// Normal status.
    /// </summary>
    Normal,

    /// <summary>
    /// Warning status.
    /// </summary>
    Warning,

    /// <summary>
    /// Error status.
    /// </summary>
    Error
}
