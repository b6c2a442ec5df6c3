/*
 * Base for grid option types that are serialized polymorphically; Discriminator writes the
 * concrete class name under the key given to the converter.
 */
using System.Text.Json.Serialization;
using Lordetro.Em2s.Application.Json;

namespace Lordetro.Em2s.Application.Dashboard.Widgets;

[JsonConverterWithParameter(typeof(PolymorphicJsonConverter<GridOptionsBase>),"$discriminator")]
public abstract class GridOptionsBase
{
    /// <summary>
    /// Must match the literal passed to the converter attribute above.
    /// </summary>
    private const string DiscriminatorPropertyName = "$discriminator";

    [JsonPropertyName(DiscriminatorPropertyName)]
    public string Discriminator => GetType().Name;

    public string GridType { get; protected set; }

    public int Margin { get; set; }
}
