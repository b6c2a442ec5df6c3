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
