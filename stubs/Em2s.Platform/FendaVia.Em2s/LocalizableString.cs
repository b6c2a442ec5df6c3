// Stand-in for a platform type: a text given as is or read from a resource class when asked.
// Only what this project calls.
using System.Linq.Expressions;
using System.Reflection;
using System.Resources;

namespace FendaVia.Em2s;

public class LocalizableString
{
    private readonly string text;
    private readonly Type resourceType;
    private readonly string resourceKey;

    private LocalizableString(string text, Type resourceType, string resourceKey)
    {
        this.text = text;
        this.resourceType = resourceType;
        this.resourceKey = resourceKey;
    }

    public static LocalizableString FromString(string value) => new(value, null, null);

    public static LocalizableString FromResource(Type resourceType, string resourceKey)
    {
        ValidationHelper.IsNotNull(resourceType, nameof(resourceType));
        ValidationHelper.IsNotNullOrWhiteSpace(resourceKey, nameof(resourceKey));
        return new(null, resourceType, resourceKey);
    }

    public static LocalizableString FromResource(Expression<Func<string>> resource)
    {
        ValidationHelper.IsNotNull(resource, nameof(resource));
        if (resource.Body is not MemberExpression { Member: PropertyInfo property })
        {
            throw new ArgumentException("The expression must read a static property of a resource class.", nameof(resource));
        }

        return FromResource(property.DeclaringType, property.Name);
    }

    /// <summary>The text in the current UI culture.</summary>
    public string Value
    {
        get
        {
            if (resourceType == null)
            {
                return text;
            }

            var manager = (ResourceManager)resourceType
                .GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                ?.GetValue(null);
            return manager != null
                ? manager.GetString(resourceKey)
                : (string)resourceType.GetProperty(resourceKey, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(null);
        }
    }

    public static implicit operator string(LocalizableString value) => value?.Value;

    public override string ToString() => Value;
}
