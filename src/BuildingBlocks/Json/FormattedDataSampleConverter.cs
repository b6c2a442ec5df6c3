/*
 * Writes FormattedDataSample<TValue> as a JSON object. Each property returned by
 * EntityReflectionHelpers.GetProperties becomes a camel-cased member, serialized with the current
 * options. The "Value" property of type TValue is written as JSON null when the sample is marked
 * missing, so no placeholder value is emitted.
 */
using FendaVia.Em2s;
using FendaVia.Em2s.TimeSeries;
using Lordetro.Em2s.Configuration.Common;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Lordetro.Em2s.Application.BuildingBlocks.Json;

public class FormattedDataSampleConverter<TValue> : JsonConverter<FormattedDataSample<TValue>>
{
    public override FormattedDataSample<TValue> Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        throw new NotImplementedException("FormattedDataSampleConverter Read");
    }

    public override void Write(Utf8JsonWriter writer, FormattedDataSample<TValue> value, JsonSerializerOptions options)
    {
        writer.WriteStartObject();

        var propertyInfos = EntityReflectionHelpers.GetProperties(typeof(FormattedDataSample<TValue>));
        foreach (var propertyInfo in propertyInfos)
        {
            writer.WritePropertyName(propertyInfo.Name.ToCamelCase());
            var propType = propertyInfo.PropertyType;
            // All three checks must hold. For example, a property named "Value" with another type
            // is still serialized normally.
            if (propType == typeof(TValue) && propertyInfo.Name.Equals("Value") && value.IsMissing)
            {
                writer.WriteNullValue();
            }
            else
            {
                JsonSerializer.Serialize(writer, propertyInfo.GetValue(value), propType, options);
            }
        }

        writer.WriteEndObject();
        writer.Flush();
    }
}
