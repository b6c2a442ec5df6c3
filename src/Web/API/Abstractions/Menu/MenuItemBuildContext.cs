/*
 * Carries the service provider used while building menu items; a null provider is rejected.
 */
namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu;

public class MenuItemBuildContext
{
    public MenuItemBuildContext(IServiceProvider serviceProvider)
    {
        ValidationHelper.IsNotNull(serviceProvider, nameof(serviceProvider));

        ServiceProvider = serviceProvider;
    }

    internal IServiceProvider ServiceProvider { get; }
}
