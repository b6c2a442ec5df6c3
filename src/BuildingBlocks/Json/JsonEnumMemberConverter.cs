/*
 * Maps enum values to and from JSON strings by the Value of each member's EnumMember attribute,
 * not by the member name. The factory accepts any enum type and builds a closed generic inner
 * converter by reflection. The inner converter's constructor fills two lookup tables, one for each
 * direction, and throws if a member lacks a non-empty EnumMember value, so an incomplete enum
 * fails as soon as its converter is created. Reads and writes are then table lookups that throw
 * InvalidOperationException on input that is not in the tables.
 */
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Lordetro.Em2s.Application.BuildingBlocks.Json;

/// <summary>
///     Provides a <see cref="JsonConverter" /> for enum types using <see cref="EnumMemberAttribute.Value" /> to map enum
///     values
///     and JSON strings.
/// </summary>
public class JsonEnumMemberConverter : JsonConverterFactory
{
    /// <inheritdoc />
    public override bool CanConvert(Type typeToConvert) => typeToConvert.IsEnum;

    /// <inheritdoc />
    public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options)
    {
        // Activator wraps constructor exceptions in TargetInvocationException; unwrapping it lets
        // callers see the converter's own missing-attribute error.
        try
        {
            return (JsonConverter)Activator.CreateInstance(
                typeof(InternalJsonEnumMemberConverter<>).MakeGenericType(typeToConvert));
        }
        catch (TargetInvocationException ex)
        {
            if (ex.InnerException != null)
            {
                // Throwing the inner exception this way restarts its stack trace at this line.
                throw ex.InnerException;
            }

            throw;
        }
    }

    /// <summary>
    ///     Provides a <see cref="JsonConverter{TEnum}" /> for converting enum fields using <see cref="EnumMemberAttribute" />
    ///     and JSON values.
    /// </summary>
    /// <typeparam name="TEnum">The enum type.</typeparam>
    private class
        InternalJsonEnumMemberConverter<TEnum> : JsonConverter<TEnum> where TEnum : struct, Enum
    {
        /// <summary>
        ///     Maps from string -> enum member
        /// </summary>
        private readonly ConcurrentDictionary<string, TEnum> cacheByString = new();

        /// <summary>
        ///     Maps from enum member -> string.
        /// </summary>
        private readonly ConcurrentDictionary<TEnum, string> cacheByEnum = new();

        /// <summary>
        ///     Initialize an instance of the converter class.
        /// </summary>
        public InternalJsonEnumMemberConverter()
        {
            var type = typeof(TEnum);
            var values = Enum.GetValues(type);
            foreach (var member in values)
            {
                // Enum.GetName yields one name per numeric value, so members that share a value
                // are all looked up through that single name's attribute.
                var name = Enum.GetName(type, member);
                var enumMemberValue = type.GetField(name)
                    ?.GetCustomAttributes(false)
                    .OfType<EnumMemberAttribute>()
                    .SingleOrDefault();

                if (string.IsNullOrEmpty(enumMemberValue?.Value))
                {
                    throw new InvalidOperationException(
                        $"Missing EnumMember attribute with {nameof(EnumMemberAttribute.Value)} on {type.Name} members.");
                }

                // TryAdd keeps the first mapping and never throws on duplicates: if two members
                // share the Value string "low", reading "low" returns whichever comes first in
                // GetValues order.
                cacheByString.TryAdd(enumMemberValue.Value, (TEnum)member);
                cacheByEnum.TryAdd((TEnum)member, enumMemberValue.Value);
            }
        }

        /// <inheritdoc />
        public override TEnum Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // GetString throws for a number token, so numeric enum JSON is rejected; a JSON null
            // gives null and is caught just below.
            var jsonValue = reader.GetString();
            if (string.IsNullOrEmpty(jsonValue))
            {
                throw new InvalidOperationException($"Missing JSON string value.");
            }

            // Lookup is exact and case-sensitive: with Value "low", reading "low" gives the
            // member, while "Low" throws.
            if (!cacheByString.TryGetValue(jsonValue, out var value))
            {
                var type = typeof(TEnum);
                throw new InvalidOperationException(
                    $"Enum value not found for '{jsonValue}' in {type.Name}.");
            }

            return value;
        }

        /// <inheritdoc />
        public override void Write(Utf8JsonWriter writer, TEnum value, JsonSerializerOptions options)
        {
            // A value with no declared member, such as a cast integer or an undeclared flag
            // combination, has no entry and throws here.
            if (!cacheByEnum.TryGetValue(value, out var jsonValue))
            {
                throw new InvalidOperationException($"Enum member not found for '{value}' in {typeof(TEnum).Name}.");
            }

            writer.WriteStringValue(jsonValue);
        }
    }
}
