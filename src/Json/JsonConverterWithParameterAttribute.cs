using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Json;

using System.Text.Json.Serialization;

/// <summary>
///     Applies a custom <see cref="JsonConverter" /> to a property or class during JSON serialization and deserialization.
///     This attribute enables the use of specialized converters with predefined constructor arguments,
///     which can be useful for advanced or context-specific serialization scenarios.
///     </summary>
public class JsonConverterWithParameterAttribute : JsonConverterAttribute
{
    /// <summary>
    /// Passed to the converter constructor as they are, so their count and types must match a
    /// constructor of customConverterType.
    /// </summary>
    private readonly object[] parameters;
    private readonly Type customConverterType;

    /// <summary>
    /// Initializes a new instance of the <see cref="JsonConverterWithParameterAttribute"/> class.
    /// </summary>
    /// <param name="converterType">The type of the custom converter to apply.</param>
    /// <param name="parameters">A variable number of arguments used to initialize the custom converter.</param>
    /// <exception cref="ArgumentException">
    ///     Thrown if the supplied <paramref name="converterType"/> does not derive from <see cref="JsonConverter"/>.
    /// </exception>
    public JsonConverterWithParameterAttribute(Type converterType, params object[] parameters) 
        : base(null!)
    {
        // Checked before IsAssignableFrom is called so that a null type fails with a clear
        // argument error.
        ValidationHelper.IsNotNull(converterType, nameof(converterType));

        // Rejects a converter type that does not derive from JsonConverter at attribute
        // construction time rather than when CreateConverter runs.
        if (!typeof(JsonConverter).IsAssignableFrom(converterType))
        {
            throw new ArgumentException(converterType.FullName +
                                        " does not inherit from " + typeof(JsonConverter).FullName);
        }
        
        customConverterType = converterType;
        // A null array, for example from passing null explicitly, becomes an empty one so the
        // constructor without parameters is used.
        this.parameters = parameters ?? [];
    }

    /// <inheritdoc />
    public override JsonConverter CreateConverter(Type typeToConvert) 
        => (JsonConverter)Activator.CreateInstance(customConverterType, parameters)!;
}
