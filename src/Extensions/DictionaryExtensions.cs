namespace Lordetro.Em2s.Application.Extensions;

/// <summary>
/// Provides extension methods for the IDictionary interface
/// </summary>
public static class DictionaryExtensions
{
    /// <summary>
    /// Returns the requested attribute and cast it to the expected type or throw an exception when not found
    /// </summary>
    /// <typeparam name="T">The expected return type</typeparam>
    /// <param name="attributes">The dictionary containing the attributes</param>
    /// <param name="name">The attribute name</param>
    /// <returns>The attribute casted as expected</returns>
    public static T GetRequiredAttribute<T>(this IDictionary<string, object> attributes, string name)
    {
        // Null, empty or whitespace names are rejected before the lookup.
        if (string.IsNullOrWhiteSpace(name))
        {
            throw new ArgumentException("The attribute name was null or empty name");
        }

        T att;

        if (attributes.ContainsKey(name))
        {
            // The cast throws InvalidCastException when the stored value is not a T; a stored null
            // passes for reference and nullable types.
            att = (T)attributes[name];
        }
        else
        {
            throw new KeyNotFoundException($"The attribute with the name {name} was not found");
        }

        return att;
    }
}
