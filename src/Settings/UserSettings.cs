/*
 * User settings are a string-keyed dictionary with a custom JSON converter, and the extensions
 * move between that loose form and typed objects. GetUserSettings picks one category's nested
 * dictionary out of a user's settings. GetSettings and ToUserSettings convert by serializing to
 * JSON and deserializing as the other type with shared default options.
 * RegisterUserSettingCategory is an obsolete way to add a category singleton.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s;
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.BuildingBlocks.Json;
using Lordetro.Em2s.Application.Shell;

namespace Lordetro.Em2s.Application.Settings;

[JsonConverter(typeof(UserSettingsJsonConverter))]
public class UserSettings : Dictionary<string, object>
{
}

public static class UserSettingsExtensions
{
    /// <summary>
    /// Shared defaults: camel-case property names, enums as strings, and converters for
    /// LocalizableString and TimeSpan; both conversions use these when no options are passed.
    /// </summary>
    internal static readonly JsonSerializerOptions DefaultSerializerOptions =
        new JsonSerializerOptions()
        {
            WriteIndented = true,
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            Converters =
            {
                new LocalizableStringConverter(),
                new JsonTimeSpanConverter(),
                new JsonStringEnumConverter()
            },
        };

    public const string UseUserSettingsFeatureOptionsInsteadObsoleteMessage = "This method is now accessible through the RuntimeInitializationContext.Features.Shell(options => options.ConfigureUserSettings()) options.";

    [Obsolete(UseUserSettingsFeatureOptionsInsteadObsoleteMessage)]
    public static RuntimeInitializationContext RegisterUserSettingCategory(
        this RuntimeInitializationContext context,
        UserSettingCategory category)
    {
        context.Services.AddSingleton(category);
        return context;
    }

    public static UserSettings GetUserSettings(this IUserSettingsService userSettingsService,
        string userId,
        string categoryId)
    {
        var settings = userSettingsService.GetUserSettings(userId) ?? new UserSettings();
        // A missing user entry, a missing category, or a category value that is not itself a
        // UserSettings all yield a new empty dictionary rather than null.
        if (settings.TryGetValue(categoryId, out var categorySettings)
            && categorySettings is UserSettings result)
        {
            return result;
        }

        return new UserSettings();
    }

    public static T GetSettings<T>(this UserSettings settings, JsonSerializerOptions options = null)
        where T : new()
    {
        try
        {
            options ??= DefaultSerializerOptions;
            // Keys are matched to properties of T through the camel-case policy on the round trip;
            // any exception returns a default-constructed T instead.
            return JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(settings, options), options);
        }
        catch
        {
            return new T();
        }
    }

    public static UserSettings ToUserSettings<T>(this T settings, JsonSerializerOptions options = null)
    {
        options ??= DefaultSerializerOptions;

        // There is no catch here, so serialization errors reach the caller.
        return JsonSerializer.Deserialize<UserSettings>(JsonSerializer.Serialize(settings, options), options);
    }
}
