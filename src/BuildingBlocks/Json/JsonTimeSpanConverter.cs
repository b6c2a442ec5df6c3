using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.BuildingBlocks.Json;

/// <summary>
/// Custom JSON converter for <c>TimeSpan</c> values.
/// </summary>
/// <remarks>
/// For <c>TimeSpan</c>, serialization uses the ISO 8601 duration format and deserialization accepts standard or ISO 8601
/// strings. For nullable <c>TimeSpan</c>, the invariant <c>"c"</c> format is used both ways.
/// </remarks>
public class JsonTimeSpanConverter : JsonConverterFactory
{
    /// <summary>
    /// Determines whether the specified <c>typeToConvert</c> can be converted.
    /// </summary>
    /// <param name="typeToConvert">The type to convert.</param>
    /// <returns><see langword="true" /> if the specified <c>typeToConvert</c> can be converted; otherwise, <see langword="false" />.
    /// </returns>
    public override bool CanConvert(Type typeToConvert) =>
        typeToConvert == typeof(TimeSpan) ||
        (typeToConvert.IsGenericType && IsNullableTimeSpan(typeToConvert));

    /// <inheritDoc />
    public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options)
    {
        // Nullable<TimeSpan> is the only generic type that CanConvert accepts.
        if (!typeToConvert.IsGenericType)
        {
            return new JsonStandardTimeSpanConverter();
        }

        return new JsonNullableTimeSpanConverter();
    }

    #region Private

    private static bool IsNullableTimeSpan(Type typeToConvert)
    {
        var type = Nullable.GetUnderlyingType(typeToConvert);
        return type != null && type == typeof(TimeSpan);
    }

    /// <summary>
    /// This converter writes ISO 8601 but reads both the standard TimeSpan text and ISO 8601, so
    /// values in either form load.
    /// </summary>
    private class JsonStandardTimeSpanConverter : JsonConverter<TimeSpan>
    {
        /// <inheritDoc />
        public override TimeSpan Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            if (reader.TokenType != JsonTokenType.String)
            {
                throw new JsonException($"The JSON value could not be converted to {typeof(TimeSpan)}.");
            }

            var value = reader.GetString();

            // TryParse uses the current culture. For example, "01:30:00" reads as 90 minutes
            // before the ISO parser is ever tried.
            if (TimeSpan.TryParse(value, out var result))
            {
                return result;
            }

            // A null result from the ISO parser becomes TimeSpan.Zero instead of an error. Any
            // exception it throws is rethrown as a JsonException.
            try
            {
                // Attempt to parse as an ISO 8601 duration string
                return TimeSpanHelper.ParseFromIso8601Format(value) ?? default;
            }
            catch (Exception ex)
            {
                throw new JsonException(
                    $"The JSON value '{value}' could not be converted to {typeof(TimeSpan)}.", ex);
            }
        }

        /// <inheritDoc />
        public override void Write(Utf8JsonWriter writer, TimeSpan value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value.ToStringIso8601Format());
        }
    }

    /// <summary>
    /// This uses the invariant "c" format both ways, so 1 day 2 hours is "1.02:00:00". ISO 8601
    /// strings fail here, unlike for plain TimeSpan.
    /// </summary>
    private class JsonNullableTimeSpanConverter : JsonConverter<TimeSpan?>
    {
        /// <inheritDoc />
        public override TimeSpan? Read(
            ref Utf8JsonReader reader,
            Type typeToConvert,
            JsonSerializerOptions options)
        {
            if (reader.TokenType != JsonTokenType.String)
            {
                throw new JsonException($"The JSON value could not be converted to {typeof(TimeSpan)}.");
            }

            var value = reader.GetString();

            try
            {
                // ParseExact with "c" rejects culture-specific separators and any extra text.
                return TimeSpan.ParseExact(value, "c", CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
                throw new JsonException(
                    $"The JSON value '{value}' could not be converted to {typeof(TimeSpan)}.", ex);
            }
        }

        /// <inheritDoc />
        public override void Write(Utf8JsonWriter writer, TimeSpan? value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value.Value.ToString("c", CultureInfo.InvariantCulture));
        }
    }

    #endregion
}
