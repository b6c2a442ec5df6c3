/*
 * Holds the initialization context for the user settings feature, and adds an extension that
 * registers a user setting category as a singleton instance and returns the options for chaining.
 */
using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.Settings;

namespace Lordetro.Em2s.Application.UserSettings;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class Em2sUserSettingsFeatureOptions
{
    internal Em2sUserSettingsFeatureOptions(RuntimeInitializationContext context)
    {
        this.Context = context;
    }

    internal RuntimeInitializationContext Context { get; }
}

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public static class Em2sFeaturesExtensions
{
    public static Em2sUserSettingsFeatureOptions RegisterUserSettingCategory(this Em2sUserSettingsFeatureOptions options, UserSettingCategory category)
    {
        // Each category becomes its own singleton descriptor of the same type, so all of them can
        // be resolved together as IEnumerable<UserSettingCategory>, while a single resolution
        // gives the last one.
        options.Context.Services.AddSingleton(category);
        return options;
    }
}
