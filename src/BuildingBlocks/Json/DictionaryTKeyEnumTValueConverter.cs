/*
 * Lets System.Text.Json read and write Dictionary<TKey,TValue> whose keys are enums, using the
 * enum member names as JSON property names. The factory accepts only closed Dictionary<,> types
 * with an enum key. It then builds, by reflection, a generic inner converter for that key and
 * value pair. The inner converter resolves the value converter from the options once, at
 * construction, and uses it for every entry.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.BuildingBlocks.Json;

/// <summary>
/// Dictionary enum converter for .NET 6 (based on .NET 7 implementation)
/// </summary>
/// <remarks>
/// https://stackoverflow.com/questions/65396481/system-text-json-jsonstringenumconverter-usage-with-a-dictionary-and-or-int-valu
/// https://github.com/dotnet/runtime/blob/v7.0.0/src/libraries/System.Text.Json/src/System/Text/Json/Serialization/Converters/Value/EnumConverterFactory.cs#L36
/// </remarks>
/// <example>
/// Serializers:
///  - new JsonSerializerOptions { Converters = { new DictionaryTKeyEnumTValueConverter() }
///  - [JsonConverter(typeof(DictionaryTKeyEnumTValueConverter))] Dictionary{TestEnum, string} MyDictionary { get; set; }
/// </example>
[ExcludeFromCodeCoverage]
public class DictionaryTKeyEnumTValueConverter : JsonConverterFactory
{
    public override bool CanConvert(Type typeToConvert)
    {
        ValidationHelper.IsNotNull(typeToConvert, nameof(typeToConvert));

        if (!typeToConvert.IsGenericType)
        {
            return false;
        }

        // Only Dictionary<,> itself matches; IDictionary, subclasses and other map types are
        // refused.
        if (typeToConvert.GetGenericTypeDefinition() != typeof(Dictionary<,>))
        {
            return false;
        }

        return typeToConvert.GetGenericArguments()[0].IsEnum;
    }

    public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options)
    {
        ValidationHelper.IsNotNull(typeToConvert, nameof(typeToConvert));

        var keyType = typeToConvert.GetGenericArguments()[0];
        var valueType = typeToConvert.GetGenericArguments()[1];

        // Closes the inner generic type over the actual key and value types and calls its public
        // constructor that takes the options.
        return (JsonConverter)Activator.CreateInstance(
            typeof(DictionaryEnumConverterInner<,>).MakeGenericType(
                new Type[] { keyType, valueType }),
            BindingFlags.Instance | BindingFlags.Public,
            binder: null,
            args: new object[] { options },
            culture: null)!;
    }

    /// <summary>
    /// One instance exists for each closed dictionary type. The key and value Type objects are
    /// stored so that messages and value reads can use them.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class DictionaryEnumConverterInner<TKey, TValue> : JsonConverter<Dictionary<TKey, TValue>>
        where TKey : struct, Enum
    {
        internal readonly JsonConverter<TValue> valueConverter;
        internal readonly Type keyType;
        internal readonly Type valueType;

        public DictionaryEnumConverterInner(JsonSerializerOptions options)
        {
            ValidationHelper.IsNotNull(options, nameof(options));

            valueConverter = (JsonConverter<TValue>)options.GetConverter(typeof(TValue));
            keyType = typeof(TKey);
            valueType = typeof(TValue);
        }

        public override Dictionary<TKey, TValue> Read(ref Utf8JsonReader reader, Type typeToConvert,
            JsonSerializerOptions options)
        {
            // Input must start with a JSON object; arrays, null or scalars are rejected.
            if (reader.TokenType != JsonTokenType.StartObject)
            {
                throw new JsonException();
            }

            var dictionary = new Dictionary<TKey, TValue>();
            // Each pass begins on a property name. Once the value has been read, the reader sits
            // on the value's last token, so the next Read moves to the next name or to EndObject.
            while (reader.Read())
            {
                if (reader.TokenType == JsonTokenType.EndObject)
                {
                    break;
                }

                // Key
                var propertyName = reader.GetString();
                // The first attempt matches case exactly and the second ignores case, so "red"
                // still maps to Red. Enum.TryParse also accepts numeric text such as "1".
                if (!Enum.TryParse(propertyName, ignoreCase: false, out TKey key) &&
                    !Enum.TryParse(propertyName, ignoreCase: true, out key))
                {
                    throw new JsonException($"Unable to convert \"{propertyName}\" to Enum \"{keyType}\".");
                }

                // Value
                TValue value;
                if (valueConverter != null)
                {
                    // A converter's Read expects the reader on the value's first token, so the
                    // reader moves past the property name first.
                    reader.Read();
                    value = valueConverter.Read(ref reader, valueType, options);
                }
                else
                {
                    // JsonSerializer.Deserialize moves past a PropertyName token by itself before
                    // reading the value.
                    value = JsonSerializer.Deserialize<TValue>(ref reader, options);
                }

                // Add to Dictionary
                dictionary.Add(key, value);
            }

            // If two JSON names map to the same member, such as "Red" and "red", the earlier Add
            // throws instead of reaching here.
            return dictionary;
        }

        public override void Write(Utf8JsonWriter writer, Dictionary<TKey, TValue> value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            foreach (var kvp in value)
            {
                // Keys are written through ToString, which gives the member name, and the
                // exact-case parse in Read takes it back.
                writer.WritePropertyName(kvp.Key.ToString());
                if (valueConverter != null)
                {
                    valueConverter.Write(writer, kvp.Value, options);
                }
                else
                {
                    JsonSerializer.Serialize(writer, kvp.Value, options);
                }
            }

            writer.WriteEndObject();
            writer.Flush();
        }
    }
}
