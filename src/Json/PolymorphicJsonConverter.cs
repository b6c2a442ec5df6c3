using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Json;

using System.Collections.Concurrent;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Configuration.Common;
using Modularity;

/// <summary>
/// Converts polymorphic objects by resolving the concrete subtype from a discriminator property
/// whose value is the name of the subtype.
/// </summary>
/// <typeparam name="T">Concrete base type (do not use an interface).</typeparam>
public class PolymorphicJsonConverter<T> : JsonConverter<T> where T : class
{
    private readonly string discriminatorName;

    /// <summary>
    /// Initializes a new instance of the <see cref="PolymorphicJsonConverter{T}"/> class.
    /// </summary>
    /// <param name="discriminatorName">
    /// The name of the discriminator property, in <c>camelCase</c>.
    /// </param>
    public PolymorphicJsonConverter(string discriminatorName) 
        : this(discriminatorName, true) 
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PolymorphicJsonConverter{T}"/> class.
    /// </summary>
    /// <param name="discriminatorName">The name of the discriminator property.</param>
    /// <param name="camelCase">If set to <c>true</c> the discriminator property will be set to <c>camelCase</c>.</param>
    public PolymorphicJsonConverter(string discriminatorName, bool camelCase)
    {
        ValidationHelper.IsNotNullOrWhiteSpace(discriminatorName, nameof(discriminatorName));
        
        // Deserialization only matches a property spelled exactly this way, so the casing here
        // must match what the JSON contains.
        this.discriminatorName = camelCase ? discriminatorName.ToCamelCase() : discriminatorName;
    }

    /// <inheritdoc />
    public override bool CanConvert(Type typeToConvert)
    {
        // Cached per (type to convert, T) pair, so walking the base-type chain happens once per
        // type. A type that is T itself also returns true.
        return PolymorphicJsonConverterCache.CanConvertCache.GetOrAdd((typeToConvert, typeof(T)), tpl =>
        {
            var current = tpl.Item1;
            while (current != null)
            {
                if (current == tpl.Item2)
                {
                    return true;
                }

                // The walk ends at object, whose base type is null, and then returns false.
                current = current.GetTypeInfo().BaseType;
            }
            return false;
        });

    }

    /// <inheritdoc />
    public override T Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // Utf8JsonReader is a struct, so this copy keeps the starting position and the object can
        // be read a second time once the subtype is known.
        var initialState = reader;

        // Reading the whole object into a JsonObject moves the caller's reader past it, as the
        // converter contract requires.
        var json = JsonSerializer.Deserialize<JsonObject>(ref reader);
        // A JSON null or a missing discriminator property is an error; there is no fallback to T.
        if (!json!.TryGetPropertyValue(discriminatorName, out var jsonValue) || jsonValue == null)
        {
            throw new InvalidOperationException($"Discriminator {discriminatorName} not found in object");
        }
        
        // The discriminator is matched against the simple type Name, so a value "Circle" selects a
        // subtype named Circle whatever its namespace.
        var discriminator = jsonValue.ToString();
        var discriminatorType = GetDiscriminatorType(typeToConvert, discriminator);
        // Deserialising the concrete subtype does not call this converter again only if CanConvert
        // is false for it; the cache reports true for any type derived from T, so this relies on
        // the subtype's converter being chosen elsewhere.
        return (T)JsonSerializer.Deserialize(ref initialState, discriminatorType, options)!;
    }

    /// <inheritdoc />
    public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
    {
        var type = value.GetType();
        // Writing the base type itself would recurse into this converter forever, so it is
        // refused.
        if (type == typeof(T))
        {
            throw new InvalidOperationException(
                "You cannot serialize base class with this serializer");
        }
        // Serialising with the runtime type writes the subtype's own members, not just those
        // declared on T.
        JsonSerializer.Serialize(writer, value, type, options);
    }
    
    private static Type GetDiscriminatorType(Type objectType, string discriminatorValue)
    {
        var result = GetSubtypeMatchingDiscriminator(objectType, discriminatorValue);
        // An unknown discriminator throws instead of falling back to the base type.
        if (result == null)
        {
            throw new InvalidOperationException($"Could not find subtype of '{objectType.Name}' with discriminator '{discriminatorValue}'.");
        }

        return result;
    }

    private static Type? GetSubtypeMatchingDiscriminator(Type objectType, string discriminator)
    {
        // Cached per (type, discriminator) pair; a name that is not found is dropped again, so the
        // cache holds only known subtypes whatever the input.
        var result = PolymorphicJsonConverterCache.DiscriminatorTypesCache.GetOrAdd((objectType, discriminator), tpl =>
        {
            return GetSubtypeMatchingDiscriminatorFromAssemblyTypesRegistry(tpl.Item1, tpl.Item2);
        });
        if (result is null)
        {
            PolymorphicJsonConverterCache.DiscriminatorTypesCache.TryRemove((objectType, discriminator), out _);
        }

        return result;
    }

    private static Type? GetSubtypeMatchingDiscriminatorFromAssemblyTypesRegistry(Type objectType, string discriminator)
    {
        var currentType = objectType;
        while (currentType != null)
        {
            // Child types come from the assembly types registry, so a subtype is found only if its
            // assembly is known to that registry.
            var allChildes = AssemblyTypesRegistry.GetChildTypes(currentType);
            // Takes the first child whose Name matches; if two children share a name, which one is
            // chosen depends on the registry's order.
            var result = Array.Find(allChildes, t => t.Name == discriminator);
            if (result is not null)
            {
                return result;
            }
            // Moves to the base type when nothing matches, up to T and no further, so only
            // subtypes of T are considered.
            currentType = currentType == typeof(T) ? null : currentType.GetTypeInfo().BaseType;
        }
        return null;
    }
}

/// <summary>
/// Shared by every PolymorphicJsonConverter&lt;T&gt;, which is why the keys include the types
/// involved instead of relying on the generic parameter.
/// </summary>
internal static class PolymorphicJsonConverterCache
{
    public static readonly ConcurrentDictionary<(Type, Type), bool> CanConvertCache = new();

    public static readonly ConcurrentDictionary<(Type objectType, string discriminator), Type?>
        DiscriminatorTypesCache = new();
}
