/*
 * Serializes and deserializes DataSource values declared through an abstract DataSource type,
 * choosing the concrete type from a registered name. The factory accepts only abstract types
 * assignable to DataSource and builds one closed generic inner converter for each such type by
 * reflection, passing it the registration list captured by either constructor. On read, the inner
 * converter buffers the JSON object, looks up its dataSourceTypeName in a name-to-type map and
 * deserializes the same JSON again into that concrete type. On write, it serializes the value as
 * object, so the properties of its runtime type are emitted.
 */
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.Extensions.DependencyInjection;
using Lordetro.Em2s.Application.TimeSeries;

namespace Lordetro.Em2s.Application.BuildingBlocks.Json;

/// <summary>
/// Converter dedicated to <see cref="DataSource"/> objects.
/// </summary>
[ExcludeFromCodeCoverage(Justification = "Class already covered by the corresponding functional tests.")]
public class JsonDataSourceConverter : JsonConverterFactory
{
    /// <summary>
    /// Shared by every inner converter this factory creates; each inner converter enumerates it
    /// once, when it is built.
    /// </summary>
    private readonly IEnumerable<Em2sDataSourceRegistration> registrations;

    /// <summary>
    /// Constructor to be used if the service provider is created before data sources registrations.
    /// </summary>
    /// <param name="serviceProvider"></param>
    public JsonDataSourceConverter(IServiceProvider serviceProvider)
    {
        registrations = serviceProvider.GetServices<Em2sDataSourceRegistration>();
    }

    /// <summary>
    /// Constructor to be used if the service provider is created after data sources registrations.
    /// </summary>
    /// <param name="em2SDataSourceRegistrations"></param>
    public JsonDataSourceConverter(IEnumerable<Em2sDataSourceRegistration> em2SDataSourceRegistrations)
    {
        registrations = em2SDataSourceRegistrations;
    }

    /// <inheritdoc />
    public override bool CanConvert(Type typeToConvert) =>
        typeToConvert.IsAbstract && typeof(DataSource).IsAssignableFrom(typeToConvert);

    /// <inheritdoc />
    public override JsonConverter CreateConverter(Type typeToConvert, JsonSerializerOptions options) =>
        (JsonConverter)Activator.CreateInstance(
            typeof(DataSourceJsonInnerConverter<>).MakeGenericType(typeToConvert),
            BindingFlags.Instance | BindingFlags.Public,
            null,
            new object[] { registrations },
            null);

    /// <summary>
    /// Created only through CreateConverter, which finds this public constructor by reflection and
    /// passes the registrations as its single argument.
    /// </summary>
    private class DataSourceJsonInnerConverter<TDataSource> : JsonConverter<TDataSource>
        where TDataSource : DataSource
    {
        private readonly System.Collections.Immutable.ImmutableDictionary<Type, string> dataSourcesNamesByType;
        private readonly System.Collections.Immutable.ImmutableDictionary<string, Type> dataSourcesTypesByName;

        public DataSourceJsonInnerConverter(
            IEnumerable<Em2sDataSourceRegistration> registrations
        )
        {
            // Registrations that share a Name but map it to different Types make this throw when
            // the converter is built.
            this.dataSourcesTypesByName = registrations.ToImmutableDictionary(
                a => a.Name,
                a => a.Type);

            this.dataSourcesNamesByType = this.dataSourcesTypesByName.ToImmutableDictionary(
                kv => kv.Value,
                kv => kv.Key);
        }

        /// <inheritdoc />
        public override TDataSource Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // Reads the whole value into a JsonElement so the type name can be inspected before
            // the target type is chosen; this also moves the reader past the value.
            var jsonElement = JsonSerializer.Deserialize<JsonElement>(ref reader, options);

            // A JSON null or any other non-object token yields null instead of an error.
            if (jsonElement.ValueKind != JsonValueKind.Object)
            {
                return default;
            }

            // Only the camel-case and Pascal-case spellings are accepted; any other casing counts
            // as missing.
            if (!jsonElement.TryGetProperty("dataSourceTypeName", out var typeName) &&
                !jsonElement.TryGetProperty("DataSourceTypeName", out typeName))
            {
                throw new JsonException("Missing 'dataSourceTypeName' property");
            }

            var typeKey = typeName.GetString();
            if (!dataSourcesTypesByName.TryGetValue(typeKey, out var type))
            {
                // Raised for a name that is present but unknown, not as a JsonException.
                throw new InvalidOperationException(
                    $"The data source type '{typeKey} is not registered, please " +
                    "register it using serviceCollection.AddEm2sDataSource<>().");
            }

            // The element is turned back into text and deserialized into the registered type; the
            // dataSourceTypeName property is still in that text. If the registered type is not
            // abstract, CanConvert rejects it, so this second pass does not come back into this
            // converter.
            var json = jsonElement.ToString();
            return (TDataSource)JsonSerializer.Deserialize(json, type, options);
        }

        /// <inheritdoc />
        public override void Write(Utf8JsonWriter writer, TDataSource value, JsonSerializerOptions options) =>
            JsonSerializer.Serialize<object>(writer, value, options);
    }
}
