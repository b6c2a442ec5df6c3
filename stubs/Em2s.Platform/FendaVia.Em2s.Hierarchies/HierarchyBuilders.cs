// Stand-in for platform contracts that modules implement to contribute to the hierarchies the
// platform builds, and the record of an extender's registration. Only what this project calls.
namespace FendaVia.Em2s.Hierarchies;

/// <summary>Builds a hierarchy known by its name.</summary>
public interface INamedHierarchyBuilder
{
}

/// <summary>Adds nodes under the nodes of entities of a given type.</summary>
public interface IEntityHierarchyNodeExtender
{
}

/// <summary>Which extender adds nodes under which entity type in which hierarchy.</summary>
public class EntityHierarchyNodeExtenderRegistration
{
    public EntityHierarchyNodeExtenderRegistration(string hierarchyName, Type entityType, Type extenderType)
    {
        ValidationHelper.IsNotNullOrWhiteSpace(hierarchyName, nameof(hierarchyName));
        ValidationHelper.IsNotNull(entityType, nameof(entityType));
        ValidationHelper.IsNotNull(extenderType, nameof(extenderType));
        HierarchyName = hierarchyName;
        EntityType = entityType;
        ExtenderType = extenderType;
    }

    public string HierarchyName { get; }

    public Type EntityType { get; }

    public Type ExtenderType { get; }
}

/// <summary>Names the view a hierarchy builder's hierarchy is shown through by default.</summary>
[AttributeUsage(AttributeTargets.Class, Inherited = true)]
public sealed class DefaultHierarchyViewAttribute : Attribute
{
    public DefaultHierarchyViewAttribute(Type viewType)
    {
        ValidationHelper.IsNotNull(viewType, nameof(viewType));
        if (!typeof(IHierarchyView).IsAssignableFrom(viewType))
        {
            throw new ArgumentException($"{viewType.Name} is not an {nameof(IHierarchyView)}.", nameof(viewType));
        }

        ViewType = viewType;
    }

    public Type ViewType { get; }
}

public static class HierarchyBuilderTypeExtensions
{
    /// <summary>The view type the builder type names with <see cref="DefaultHierarchyViewAttribute"/>, or null.</summary>
    public static Type GetDefaultHierarchyViewType(this Type builderType)
    {
        ValidationHelper.IsNotNull(builderType, nameof(builderType));
        return ((DefaultHierarchyViewAttribute)Attribute.GetCustomAttribute(builderType, typeof(DefaultHierarchyViewAttribute)))?.ViewType;
    }
}
