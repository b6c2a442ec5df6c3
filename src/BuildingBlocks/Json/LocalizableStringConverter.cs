/*
 * Reads a JSON string into a LocalizableString through FromString, and writes back only the
 * instance's Value string.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.BuildingBlocks.Json;

/// <summary>
/// Custom JSON converter for <see cref="FendaVia.Em2s.LocalizableString"/> values.
/// </summary>
public class LocalizableStringConverter : JsonConverter<LocalizableString>
{
    /// <inheritdoc/>
    public override LocalizableString Read(
        ref Utf8JsonReader reader,
        Type typeToConvert,
        JsonSerializerOptions options)
    {
        // Deserializing as string lets a JSON null reach FromString as null, while a number or
        // object token throws.
        string value = JsonSerializer.Deserialize<string>(ref reader, options);

        return LocalizableString.FromString(value);
    }

    /// <inheritdoc/>
    public override void Write(Utf8JsonWriter writer, LocalizableString value, JsonSerializerOptions options)
    {
        JsonSerializer.Serialize(writer, value.Value, options);
    }
}
