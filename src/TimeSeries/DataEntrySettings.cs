/*
 * Attaches a single persisted, serializable flag to a data connector, saying whether manual data
 * entry is allowed. Its display names come from localized resources.
 */
using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using System.Runtime.Serialization;

namespace Lordetro.Em2s.Application.TimeSeries
{
    [LocalizableDisplayName(typeof(BuildingBlocksResources), "DataEntrySettings")]
    [DataContract(Namespace = "http://schemas.lordetro.com/em2s/application/1.0.0")]
    public class DataEntrySettings : AttachedProperty<FendaVia.Em2s.DataConnector>
    {
        [DataMember]
        [ConfigurationPersistable]
        [LocalizableDisplayName(typeof(BuildingBlocksResources), "AllowManualDataEntry")]
        public bool AllowManualDataEntry { get; set; }
    }
}
