using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.Menu;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Web.API.Abstractions.Menu;
using System.Diagnostics.CodeAnalysis;

/// <summary>
///     Provides extension methods for enabling EM2S Menus features.
/// </summary>
[ExcludeFromCodeCoverage]
public static class Em2sFeaturesExtensions
{
    /// <summary>
    ///     Registers an <see cref="IMenuProvider"/> implementation for use in the EM2S system.
    /// </summary>
    /// <typeparam name="TMenuProvider">
    ///     The menu provider type that implements <see cref="IMenuProvider"/>.
    /// </typeparam>
    /// <param name="options">
    ///     The <see cref="Em2sMenusFeatureOptions"/> instance used to configure Menus features.
    /// </param>
    /// <returns>
    ///     The same <see cref="Em2sMenusFeatureOptions"/> instance, allowing for fluent chaining.
    /// </returns>
    /// <remarks>
    ///     This method registers the specified menu provider as a singleton within the dependency injection container,
    ///     making it available to the EM2S menu system when constructing the final menu structure.
    /// </remarks>
    public static Em2sMenusFeatureOptions RegisterMenuProvider<TMenuProvider>(
        this Em2sMenusFeatureOptions options) 
        where TMenuProvider : class, IMenuProvider
    {
        // Each call adds another IMenuProvider singleton, so several providers are resolved
        // together as a collection; registering the same type twice adds it twice.
        options.Context.Services.AddSingleton<IMenuProvider, TMenuProvider>();

        return options;
    }

    /// <summary>
    ///     Configures the menu Order options;.
    /// </summary>
    /// <param name="options">
    ///     The <see cref="Em2sMenusFeatureOptions"/> instance used to configure Menus features.
    /// </param>
    /// <returns>
    ///     The same <see cref="Em2sMenusFeatureOptions"/> instance, allowing for fluent chaining.
    /// </returns>
    public static Em2sMenusFeatureOptions ConfigureMenuOrderOptions(
        this Em2sMenusFeatureOptions options)
    {
        // Binds the list found under WebappSettings:Shell:MenuOrder; a missing section is not an
        // error and gives an empty list.
        IConfigurationSection orderSection = options.Context.Configuration.GetSection(MenuOrderOptions.MenuOrderSection);

        // Bound as a List of MenuOrderOptions, so consumers must ask for IOptions of
        // List<MenuOrderOptions>, not IOptions<MenuOrderOptions>.
        options.Context.Services.Configure<List<MenuOrderOptions>>(orderSection);

        return options;
    }
}
