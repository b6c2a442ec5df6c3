// Stand-in for a platform JSON converter: writes simple attributes as a JSON object of plain values
// and reads them back.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace FendaVia.Em2s.Json;

public class SimpleAttributesJsonConverter : JsonConverter<SimpleAttributes>
{
    public override SimpleAttributes Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType == JsonTokenType.Null)
        {
            return null;
        }

        using var document = JsonDocument.ParseValue(ref reader);
        if (document.RootElement.ValueKind != JsonValueKind.Object)
        {
            throw new JsonException("Simple attributes are written as a JSON object.");
        }

        var attributes = new SimpleAttributes();
        foreach (var property in document.RootElement.EnumerateObject())
        {
            attributes[property.Name] = property.Value.ValueKind switch
            {
                JsonValueKind.String => property.Value.GetString(),
                JsonValueKind.Number when property.Value.TryGetInt64(out var integer) => integer,
                JsonValueKind.Number => property.Value.GetDouble(),
                JsonValueKind.True => true,
                JsonValueKind.False => false,
                JsonValueKind.Null => null,
                _ => throw new JsonException($"The attribute '{property.Name}' is not a plain value.")
            };
        }

        return attributes;
    }

    public override void Write(Utf8JsonWriter writer, SimpleAttributes value, JsonSerializerOptions options)
    {
        writer.WriteStartObject();
        foreach (var (name, attribute) in value)
        {
            writer.WritePropertyName(name);
            JsonSerializer.Serialize(writer, attribute, attribute?.GetType() ?? typeof(object), options);
        }

        writer.WriteEndObject();
    }
}
