namespace Lordetro.Em2s.Application.DataConnectors;

using System.Runtime.Serialization;
using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;

/// <summary>
/// Data connector data configuration settings.
/// </summary>
[LocalizableDisplayName(typeof(BuildingBlocksResources), nameof(BuildingBlocksResources.DataConnectorStartupSettings))]
[DataContract(Namespace = "http://schemas.vendor.example/em2s/application/1.0.0")]
public class DataConnectorStartupSettings : AttachedProperty<FendaVia.Em2s.DataConnector>
{
    /// <summary>
    /// Gets or sets a value indicating whether to trigger connector acquisition when the application start.
    /// </summary>
    [ConfigurationPersistable]
    [LocalizableDisplayName(typeof(BuildingBlocksResources), nameof(TriggerAcquisitionWhenVersionStart))]
    [DataMember]
    public bool TriggerAcquisitionWhenVersionStart { get; set; }
}
