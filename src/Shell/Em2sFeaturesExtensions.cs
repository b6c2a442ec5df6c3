/*
 * Shell wraps the runtime initialization context in Em2sShellFeatureOptions and passes it to a
 * callback. The Configure methods then build menus, search, user-settings and message-area options
 * over that same context and pass each one to its own callback. Null callbacks are skipped, and
 * each method returns its input so calls chain, for example Features.Shell(o =>
 * o.ConfigureSearch(s => s.AddSearchSource<T>(name))).
 */
using System.Diagnostics.CodeAnalysis;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.Menu;
using Lordetro.Em2s.Application.MessageArea;
using Lordetro.Em2s.Application.Search;
using Lordetro.Em2s.Application.UserSettings;

namespace Lordetro.Em2s.Application.Shell;

[ExcludeFromCodeCoverage]
public static class Em2sFeaturesExtensions
{
    public static Em2sFeatures Shell(this Em2sFeatures features, Action<Em2sShellFeatureOptions> configure)
    {
        // Context is recorded in a field to be able to use it in extension methods
        var options = new Em2sShellFeatureOptions(features.Context);
        configure?.Invoke(options);

        return features;
    }

    public static Em2sShellFeatureOptions ConfigureMenus(this Em2sShellFeatureOptions options, Action<Em2sMenusFeatureOptions> configureMenus)
    {
        // The sub-options object is created for each call and dropped afterwards; only what its
        // callback registers on the shared context remains.
        var menusOptions = new Em2sMenusFeatureOptions(options.Context);
        configureMenus?.Invoke(menusOptions);

        return options;
    }

    public static Em2sShellFeatureOptions ConfigureSearch(this Em2sShellFeatureOptions options, Action<Em2sSearchFeatureOptions> configureSearch)
    {
        var searchOptions = new Em2sSearchFeatureOptions(options.Context);
        configureSearch?.Invoke(searchOptions);

        return options;
    }

    public static Em2sShellFeatureOptions ConfigureUserSettings(this Em2sShellFeatureOptions options, Action<Em2sUserSettingsFeatureOptions> configureUserSettings)
    {
        var userSettingsOptions = new Em2sUserSettingsFeatureOptions(options.Context);
        configureUserSettings?.Invoke(userSettingsOptions);

        return options;
    }

    public static Em2sShellFeatureOptions ConfigureMessageArea(this Em2sShellFeatureOptions options, Action<Em2sMessageAreaFeatureOptions> configureMessageArea)
    {
        var messageAreaOptions = new Em2sMessageAreaFeatureOptions(options.Context);
        configureMessageArea?.Invoke(messageAreaOptions);

        return options;
    }
}
