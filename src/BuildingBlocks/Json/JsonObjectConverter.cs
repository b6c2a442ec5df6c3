using System.Text.Json;
using System.Text.Json.Serialization;

namespace Lordetro.Em2s.Application.BuildingBlocks.Json;

/// <summary>
/// Converter factory handling any object through a dictionary, keeping its type in a $type attribute.
/// </summary>
public class JsonObjectConverter : JsonConverterFactory
{
    /// <summary>
    /// One inner converter serves every type, since it always works through object.
    /// </summary>
    private readonly InnerJsonObjectConverter converter = new();

    /// <inheritdoc />
    public override bool CanConvert(Type typeToConvert) => true;

    /// <inheritdoc />
    public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options) => this.converter;

    #region Converter

    internal class InnerJsonObjectConverter : JsonConverter<object>
    {
        #region Converter<object>

        /// <summary>
        /// Reads current token into object or it's explicit type if $type attribute is defined.
        ///
        /// $type should be assembly qualified name of the type to as the type can have custom binder.
        /// </summary>
        /// <inheritdoc />
        public override object Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // convert json to dictionary; an array, string or number is returned as its value
            var value = JsonSerializer.Deserialize<JsonElement>(ref reader, options).GetCLRValue();
            // Only a JSON object can carry $type, so any other value returns in its CLR form.
            if (value is not Dictionary<string, object> dictionary)
            {
                return value;
            }

            // if type is explicitly set on dictionary, then get type and create and return it
            if (typeToConvert != typeof(JsonElement)
                && dictionary.TryGetValue("$type", out var assemblyQualifiedName)
                && assemblyQualifiedName is string typeName
                && !string.IsNullOrEmpty(typeName))
            {
                // Type.GetType needs an assembly-qualified name unless the type lives in the
                // calling assembly or the core library.
                var type = Type.GetType(typeName);
                if (type == null) throw new Exception($"Type \"{typeName}\" not found");

                // $type is removed so the typed deserialisation does not meet it as a member.
                dictionary.Remove("$type");
                // The dictionary is serialised again and read as the named type with the same
                // options.
                return dictionary.ToObject(type, options);
            }

            // return dictionary
            return dictionary;
        }

        /// <inheritdoc />
        public override void Write(Utf8JsonWriter writer, object value, JsonSerializerOptions options)
        {
            // ToDictionary returns null for non-object values, which are then written unchanged.
            var dictionary = value.ToDictionary(options);
            if (dictionary is null)
            {
                // an array, string or number is written as its value
                JsonSerializer.Serialize(writer, value, value.GetType(), options);
                return;
            }

            // Only set type for non dictionary based object
            if (value is not (JsonElement or Dictionary<string, object>))
            {
                // The assembly-qualified name written here is the form Type.GetType in Read
                // resolves.
                dictionary["$type"] = value.GetType().AssemblyQualifiedName;
            }

            JsonSerializer.Serialize(writer, dictionary, options);
        }

        #endregion
    }

    #endregion
}
