// Stand-in for platform types of the configurator: entity icons and the outcome of an asset
// synchronization. Only what this project calls.
namespace Lordetro.Em2s.Configuration.Services;

/// <summary>Gives the CSS class of the icon shown for an entity.</summary>
public interface IEntitiesIconCssClassContainer
{
    string GetIconCssClass(FendaVia.Em2s.EntityBase entity);
}

/// <summary>The outcome of synchronizing assets with an asset connector.</summary>
public class AssetProviderSynchronizationResult
{
}

/// <summary>Keeps the icon class set for each entity type; an entity takes that of its nearest type that has one, or none.</summary>
public class InMemoryEntitiesIconCssClassContainer : IEntitiesIconCssClassContainer
{
    private readonly System.Collections.Concurrent.ConcurrentDictionary<Type, string> iconCssClasses = new();

    public void SetIconCssClass(Type entityType, string iconCssClass) => iconCssClasses[entityType] = iconCssClass;

    public string GetIconCssClass(FendaVia.Em2s.EntityBase entity)
    {
        for (var type = entity?.GetType(); type != null; type = type.BaseType)
        {
            if (iconCssClasses.TryGetValue(type, out var iconCssClass))
            {
                return iconCssClass;
            }
        }

        return null;
    }
}
