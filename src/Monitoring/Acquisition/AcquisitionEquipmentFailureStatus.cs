namespace Lordetro.Em2s.Application.Monitoring.Acquisition;

/// <summary>
/// Represents the status of the last acquisition.
/// </summary>
public enum AcquisitionEquipmentFailureStatus
{
    /// <summary>
    /// Default value represents an error.
    /// </summary>
    Unknown,

    /// <summary>
    /// Normal status.
    /// </summary>
    Success,

    /// <summary>
    /// Error status.
    /// </summary>
    Error
}
