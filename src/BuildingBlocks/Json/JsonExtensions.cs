using System.Text.Json;

namespace Lordetro.Em2s.Application.BuildingBlocks.Json;

/// <summary>
/// Common extensions to the <see cref="JsonSerializer"/> and <see cref="JsonElement"/> classes.
/// </summary>
public static class JsonExtensions
{
    /// <summary>
    /// Converts the specified object to an dictionary.
    /// </summary>
    /// <returns>An object.</returns>
    public static Dictionary<string, object> ToDictionary(this object @object, JsonSerializerOptions options = null)
    {
        // A dictionary is returned as is. Anything else round-trips through JSON and gives null
        // unless it serialises to a JSON object.
        return @object as Dictionary<string, object> ??
               ToDictionary((JsonElement)@object.ToObject(typeof(JsonElement), options));
    }

    /// <summary>
    /// Converts the specified JSON element to an dictionary.
    /// </summary>
    /// <param name="json">A JSON element.</param>
    /// <returns>An dictionary.</returns>
    public static Dictionary<string, object> ToDictionary(this JsonElement json)
    {
        // Returns null for anything but a JSON object.
        return json.GetCLRValue() as Dictionary<string, object>;
    }

    /// <summary>
    /// Converts the current object to an object of the specified type.
    /// </summary>
    /// <param name="object">An object.</param>
    /// <param name="type">Target type.</param>
    /// <param name="options">JSON options.</param>
    /// <returns>An object.</returns>
    public static object ToObject(this object @object, Type type, JsonSerializerOptions options = null) =>
        JsonSerializer.Deserialize(JsonSerializer.Serialize(@object, options), type, options);

    /// <summary>
    /// Converts the current object to an object of the specified type.
    /// </summary>
    /// <param name="object">An object.</param>
    /// <param name="options">JSON options.</param>
    /// <typeparam name="T">Target type.</typeparam>
    /// <returns>An object.</returns>
    public static T ToObject<T>(this object @object, JsonSerializerOptions options = null) where T : class
    {
        // Returns null when the converted result is not a T.
        return @object.ToObject(typeof(T), options) as T;
    }

    #region Private

    /// <summary>
    /// Objects become Dictionary&lt;string, object&gt; and arrays become object[], recursively.
    /// Duplicate property names in one object make ToDictionary throw.
    /// </summary>
    internal static object GetCLRValue(this JsonElement element)
    {
        // Example: 3 becomes 3.0 as a double, but 9007199254740993 stays a long because as a
        // double it would round to 9007199254740992.
        return element.ValueKind switch
        {
            JsonValueKind.Array => element.EnumerateArray().Select(child => child.GetCLRValue()).ToArray(),
            JsonValueKind.False => false,
            JsonValueKind.Null or JsonValueKind.Undefined => null,
            // An integer that a double cannot hold exactly stays a long.
            JsonValueKind.Number => element.TryGetInt64(out var integer) && integer != (long)element.GetDouble() ? (object)integer : element.GetDouble(),
            JsonValueKind.Object => element.EnumerateObject().ToDictionary(child => child.Name,
                child => child.Value.GetCLRValue()),
            JsonValueKind.String => element.GetString(),
            JsonValueKind.True => true,
            _ => throw new ArgumentOutOfRangeException(nameof(element))
        };
    }
    #endregion
}
