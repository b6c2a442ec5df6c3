namespace Lordetro.Em2s.Application.Entities.Templating;

using System;

/// <summary>
/// Defines a metadata for an entity property.
/// </summary>
public class EntityTemplatePropertyMetadata
{
    /// <summary>
    /// Takes an untyped instance. When built by the builder it returns null for an instance of the
    /// wrong type, so a result is not always of OutputType, even for value types.
    /// </summary>
    private readonly Func<object, object?> valueProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="EntityTemplatePropertyMetadata"/> class.
    /// </summary>
    /// <param name="propertyName"> The name of the property. </param>
    /// <param name="outputType"> The actual property type. </param>
    /// <param name="valueProvider"> The value provider. </param>
    internal EntityTemplatePropertyMetadata(string propertyName, System.Type outputType, Func<object, object?> valueProvider)
    {
        this.OutputType = outputType;
        this.PropertyName = propertyName;
        this.valueProvider = valueProvider;
    }

    /// <summary>
    /// Gets the type of the property.
    /// </summary>
    public System.Type OutputType { get; }

    /// <summary>
    /// Gets the name of the property.
    /// </summary>
    public string PropertyName { get; }

    /// <summary>
    /// Gets the value of the property on the given instance.
    /// </summary>
    /// <param name="instance"> The instance. </param>
    /// <returns>The value of the property.</returns>
    public object? GetValue(object instance) => this.valueProvider(instance);
}
