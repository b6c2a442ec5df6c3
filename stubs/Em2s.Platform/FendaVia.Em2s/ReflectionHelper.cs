// Stand-in for platform reflection helpers and display-name attributes. Only what this project calls.
using System.Collections;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.Serialization;

namespace FendaVia.Em2s;

/// <summary>Names a class or a property with a text read from a resource class.</summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
public sealed class LocalizableDisplayNameAttribute : Attribute
{
    public LocalizableDisplayNameAttribute(Type resourceType, string resourceKey)
    {
        ResourceType = resourceType;
        ResourceKey = resourceKey;
    }

    public Type ResourceType { get; }

    public string ResourceKey { get; }

    public LocalizableString DisplayName => LocalizableString.FromResource(ResourceType, ResourceKey);
}

/// <summary>Names an enum member with a text read from a resource class.</summary>
[AttributeUsage(AttributeTargets.Field)]
public sealed class LocalizableEnumMemberDisplayNameAttribute : Attribute
{
    public LocalizableEnumMemberDisplayNameAttribute(Type resourceType, string resourceKey)
    {
        ResourceType = resourceType;
        ResourceKey = resourceKey;
    }

    public Type ResourceType { get; }

    public string ResourceKey { get; }

    public LocalizableString DisplayName => LocalizableString.FromResource(ResourceType, ResourceKey);
}

public static class ReflectionHelper
{
    private static readonly ConcurrentDictionary<Type, PropertyInfo[]> Properties = new();

    /// <summary>The public instance properties that can be read, inherited ones included.</summary>
    public static IReadOnlyList<PropertyInfo> GetProperties(Type type)
    {
        ValidationHelper.IsNotNull(type, nameof(type));
        return Properties.GetOrAdd(type, t => t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
            .ToArray());
    }

    /// <summary>
    /// True when <paramref name="type"/>, one of its base types or one of its interfaces is a form of
    /// the generic type definition <paramref name="genericTypeDefinition"/>.
    /// </summary>
    public static bool IsAssignableFromGenericType(Type type, Type genericTypeDefinition)
    {
        ValidationHelper.IsNotNull(type, nameof(type));
        ValidationHelper.IsNotNull(genericTypeDefinition, nameof(genericTypeDefinition));
        for (var current = type; current != null; current = current.BaseType)
        {
            if (current.IsGenericType && current.GetGenericTypeDefinition() == genericTypeDefinition)
            {
                return true;
            }
        }

        return type.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == genericTypeDefinition);
    }
}

public static class EntityReflectionHelpers
{
    /// <summary>The public instance properties that can be read, inherited ones included.</summary>
    public static IReadOnlyList<PropertyInfo> GetProperties(Type type) => ReflectionHelper.GetProperties(type);

    /// <summary>The display name the type declares, else its name.</summary>
    public static LocalizableString GetLocalizableDisplayName(Type type) => type.GetLocalizableDisplayName();
}

public static class ReflectionExtensions
{
    /// <summary>True when the property is marked <see cref="DataMemberAttribute"/>.</summary>
    public static bool IsDataMember(this PropertyInfo property) =>
        property.IsDefined(typeof(DataMemberAttribute), true);

    /// <summary>The display name the property declares, else its name.</summary>
    public static LocalizableString GetLocalizableDisplayName(this PropertyInfo property) =>
        GetDisplayName(property, property.Name);

    /// <summary>The display name the type declares, else its name.</summary>
    public static LocalizableString GetLocalizableDisplayName(this Type type) =>
        GetDisplayName(type, type.Name);

    /// <summary>True for the types holding items (arrays, lists, sets...), text excepted.</summary>
    public static bool IsCollection(this Type type) =>
        type != typeof(string) && typeof(IEnumerable).IsAssignableFrom(type);

    /// <summary>True for collections whose items are entity references.</summary>
    public static bool IsEntityReferenceCollection(this Type type)
    {
        if (!type.IsCollection())
        {
            return false;
        }

        var itemType = type.IsArray
            ? type.GetElementType()
            : type.GetInterfaces().Append(type)
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                ?.GetGenericArguments()[0];
        return itemType != null && typeof(IEntityReference).IsAssignableFrom(itemType);
    }

    private static LocalizableString GetDisplayName(MemberInfo member, string defaultName)
    {
        var attribute = member.GetCustomAttribute<LocalizableDisplayNameAttribute>(true);
        return attribute != null ? attribute.DisplayName : LocalizableString.FromString(defaultName);
    }
}
