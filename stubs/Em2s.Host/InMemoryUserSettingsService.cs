// Stand-in for a platform service: keeps each user's settings in memory, by user id, and lists the
// setting categories registered with the services.
using System.Collections.Concurrent;
using Lordetro.Em2s.Application.Settings;

namespace FendaVia.Em2s.Runtime.Hosting;

public class InMemoryUserSettingsService(IEnumerable<UserSettingCategory> categories) : IUserSettingsService
{
    private readonly ConcurrentDictionary<string, UserSettings> settings = new();

    public UserSettings GetUserSettings(string userId) => settings.GetValueOrDefault(userId);

    public bool DeleteUserSettings(string userId) => settings.TryRemove(userId, out _);

    public void UpdateUserSettings(string userId, UserSettings userSettings) => settings[userId] = userSettings;

    public IReadOnlyList<UserSettingCategory> GetUserSettingsCategories() => categories.ToList();
}
