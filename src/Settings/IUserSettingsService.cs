using System.Collections.Generic;

namespace Lordetro.Em2s.Application.Settings;

/// <summary>
///     Service responsible for managing user settings.
/// </summary>
public interface IUserSettingsService
{
    /// <summary>
    ///     Gets user settings for the specified user.
    /// </summary>
    /// <param name="userId">The user identifier to get settings for.</param>
    UserSettings GetUserSettings(string userId);

    /// <summary>
    ///     Deletes user settings for the specified user.
    /// </summary>
    /// <param name="userId">The user identifier to delete settings for.</param>
    bool DeleteUserSettings(string userId);

    /// <summary>
    ///     Updates (save) user settings.
    /// </summary>
    /// <param name="userId">The user identifier whom settings must be updated.</param>
    /// <param name="userSettings">The settings to update.</param>
    void UpdateUserSettings(string userId, UserSettings userSettings);

    /// <summary>
    ///     Gets the user settings categories.
    /// </summary>
    /// <returns>The list of user settings categories.</returns>
    IReadOnlyList<UserSettingCategory> GetUserSettingsCategories();
}
