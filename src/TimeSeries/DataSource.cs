/*
 * Abstract base for data sources serialized with System.Text.Json. Attributes and tags start as
 * empty instances, and JsonInclude lets deserialization fill their private setters. The type name
 * reports the concrete subclass.
 */
using FendaVia.Em2s;
using FendaVia.Em2s.Json;
using System.Text.Json.Serialization;

namespace Lordetro.Em2s.Application.TimeSeries
{
    public abstract class DataSource
    {
        [JsonInclude]
        public bool IsLinkedToHierarchy { get; set; } = true;

        public DataSource()
        {
            Attributes = new SimpleAttributes();
            Tags = new Tags();
        }

        [JsonInclude]
        [JsonConverter(typeof(SimpleAttributesJsonConverter))]
        public SimpleAttributes Attributes { get; private set; }

        public string DataSourceTypeName => GetType().Name;

        [JsonInclude]
        public Tags Tags { get; private set; }
    }
}
