// Stand-in for a platform type: reads JSON into plain values (objects as new dictionaries of the type
// the derived converter creates, arrays as lists, numbers as long or double) and writes each value by
// its runtime type, so it also serves values declared as object. Only what this project calls.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace FendaVia.Em2s.Json;

public abstract class DictionaryStringObjectJsonConverterBase<TDictionary> : JsonConverter<object>
    where TDictionary : IDictionary<string, object>
{
    protected abstract TDictionary CreateDictionary();

    public override bool CanConvert(Type typeToConvert) => typeof(TDictionary).IsAssignableFrom(typeToConvert);

    public override object Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType != JsonTokenType.StartObject && typeToConvert != typeof(object))
        {
            throw new JsonException($"JsonTokenType was of type {reader.TokenType}, only objects are supported.");
        }

        return ReadValue(ref reader);
    }

    public override void Write(Utf8JsonWriter writer, object value, JsonSerializerOptions options)
    {
        if (value is not IDictionary<string, object> dictionary)
        {
            JsonSerializer.Serialize(writer, value, value.GetType(), options);
            return;
        }

        writer.WriteStartObject();
        foreach (var (key, item) in dictionary)
        {
            writer.WritePropertyName(key);
            if (item == null)
            {
                writer.WriteNullValue();
            }
            else
            {
                JsonSerializer.Serialize(writer, item, item.GetType(), options);
            }
        }

        writer.WriteEndObject();
    }

    private object ReadValue(ref Utf8JsonReader reader)
    {
        switch (reader.TokenType)
        {
            case JsonTokenType.StartObject:
                var dictionary = CreateDictionary();
                while (reader.Read() && reader.TokenType != JsonTokenType.EndObject)
                {
                    var key = reader.GetString();
                    reader.Read();
                    dictionary[key!] = ReadValue(ref reader);
                }

                return dictionary;
            case JsonTokenType.StartArray:
                var list = new List<object>();
                while (reader.Read() && reader.TokenType != JsonTokenType.EndArray)
                {
                    list.Add(ReadValue(ref reader));
                }

                return list;
            case JsonTokenType.String:
                return reader.GetString();
            case JsonTokenType.Number:
                return reader.TryGetInt64(out var integer) ? integer : (object)reader.GetDouble();
            case JsonTokenType.True:
                return true;
            case JsonTokenType.False:
                return false;
            case JsonTokenType.Null:
                return null;
            default:
                throw new JsonException($"Unexpected token {reader.TokenType}.");
        }
    }
}
