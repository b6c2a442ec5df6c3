using FendaVia.Em2s.Json;

namespace Lordetro.Em2s.Application.BuildingBlocks.Json;

/// <summary>
/// Dictionary stringObject converter for .NET 6 (based on .NET 7 implementation)
/// </summary>
public class DictionaryStringObjectJsonConverter : DictionaryStringObjectJsonConverterBase<Dictionary<string, object>>
{
    /// <summary>
    /// Accepts any type that a Dictionary&lt;string, object&gt; can be assigned to, such as
    /// IDictionary&lt;string, object&gt; or object.
    /// </summary>
    public override bool CanConvert(Type typeToConvert)
    {
        return typeToConvert.IsAssignableFrom(typeof(Dictionary<string, object>));
    }

    /// <summary>
    /// Each read fills a new dictionary instance.
    /// </summary>
    protected override Dictionary<string, object> CreateDictionary()
    {
        return new Dictionary<string, object>();
    }
}
