/*
 * Holds the time-series accessors for one acquisition type, one for equipment failure and one for
 * battery level. Each accessor is an AcquisitionTimeSeriesMetadata that returns a ScalarTimeSeries
 * for a given instance.
 */
namespace Lordetro.Em2s.Application.Entities.Templating;

/// <summary>
/// Represents metadata for acquisition operations in templating processes.
/// </summary>
public class AcquisitionMetadata
{
    /// <summary>
    /// The constructor is internal, so only this assembly creates instances, and neither accessor
    /// is checked for null here.
    /// </summary>
    internal AcquisitionMetadata(
        Type type,
        AcquisitionTimeSeriesMetadata equipementFailureTimeSeriesMetadata,
        AcquisitionTimeSeriesMetadata equipementBatteryLevelTimeSeriesMetadata
    )
    {
        Type = type;
        EquipementFailureTimeSeriesMetadata = equipementFailureTimeSeriesMetadata;
        EquipementBatteryLevelTimeSeriesMetadata = equipementBatteryLevelTimeSeriesMetadata;
    }

    public Type Type { get; }

    public AcquisitionTimeSeriesMetadata EquipementFailureTimeSeriesMetadata { get; }

    public AcquisitionTimeSeriesMetadata EquipementBatteryLevelTimeSeriesMetadata { get; }
}
