using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Monitoring.Acquisition;

/// <summary>
///     Represents the status of an acquisition.
/// </summary>
public enum AcquisitionStatus
{
    /// <summary>
    ///     Default value represents a faulty acquisition.
    /// </summary>
    [LocalizableEnumMemberDisplayName(typeof(AcquisitionResources), nameof(AcquisitionResources.Unknown))]
    Unknown = 0,

    /// <summary>
    ///     Represents a successful acquisition.
    /// </summary>
    [LocalizableEnumMemberDisplayName(typeof(AcquisitionResources), nameof(AcquisitionResources.Success))]
    Success,

    /// <summary>
    ///     Represents a faulty acquisition, then connectors data are not available or data are erroneous.
    /// </summary>
    [LocalizableEnumMemberDisplayName(typeof(AcquisitionResources), nameof(AcquisitionResources.ConnectorFault))]
    ConnectorFault
}
