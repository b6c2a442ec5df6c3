/*
 * Defines the built-in culture user-settings category. Its id joins the "em2s" prefix with
 * "culture", and its title, description and icon class are localizable strings read from
 * UserSettingsResources by resource name.
 */
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Settings;

public static class UserSettingsCategories
{
    private const string Prefix = "em2s";

    public static readonly UserSettingCategory CultureUserSettingsCategories = new UserSettingCategory()
    {
        Id = $"{Prefix}.culture",
        Title = LocalizableString.FromResource(typeof(UserSettingsResources),
            nameof(UserSettingsResources.UserSettingsCategories_Culture_Title)),
        Description = LocalizableString.FromResource(typeof(UserSettingsResources),
            nameof(UserSettingsResources.UserSettingsCategories_Culture_Description)),
        IconCssClassName = LocalizableString.FromResource(typeof(UserSettingsResources),
            nameof(UserSettingsResources.UserSettingsCategories_Culture_IconCssClassName))
    };
}
