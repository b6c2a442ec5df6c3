namespace Lordetro.Em2s.Application.Monitoring.Acquisition;

/// <summary>
/// Gets the Acquisition model.
/// </summary>
/// <param name="EntityId">Gets the Entity identifier.</param>
/// <param name="EntityName">Gets the Entity name.</param>
/// <param name="EntityType">Gets the Entity type.</param>
/// <param name="EntityTypeDisplayName">Gets the display name for the Entity type.</param>
/// <param name="TimeSeriesName">Gets the time series name.</param>
/// <param name="AcquisitionStatus">Gets the acquisition status.</param>
/// <param name="FormatedAcquisitionStatus">Gets the formated acquisition status.</param>
/// <param name="ConnectorName">Gets the connector name.</param>
/// <param name="AcquisitionDelayStatus">Gets the acquisition delay status.</param>
/// <param name="DurationSinceLastValue">Gets the duration since last value.</param>
/// <param name="TimeOfLastValue">Gets the time of last value.</param>
/// <param name="Quantity">Gets the measurement unit.</param>
/// <param name="TimeSeriesFullName">Gets the time series full name.</param>
/// <param name="EquipmentBatteryLevel">Gets the battery level of the controller.</param>
/// <param name="EquipmentFailureStatus">Gets the controller failure status.</param>
/// <param name="EquipmentFailure">Gets the controller failure.</param>
public record AcquisitionModel(
    Guid EntityId,
    string? EntityName,
    string EntityType,
    string EntityTypeDisplayName,
    string? TimeSeriesName,
    AcquisitionStatus AcquisitionStatus,
    string FormatedAcquisitionStatus,
    string? ConnectorName,
    AcquisitionDelayStatus AcquisitionDelayStatus,
    TimeSpan? DurationSinceLastValue,
    DateTime? TimeOfLastValue,
    string? Quantity,
    string? TimeSeriesFullName,
    double? EquipmentBatteryLevel,
    AcquisitionEquipmentFailureStatus EquipmentFailureStatus,
    string? EquipmentFailure)
{
}
