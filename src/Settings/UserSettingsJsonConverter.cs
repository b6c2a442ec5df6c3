/*
 * Converts UserSettings through the string-object dictionary converter base, which fills the
 * instances created here.
 */
using FendaVia.Em2s.Json;

namespace Lordetro.Em2s.Application.Settings;

internal class UserSettingsJsonConverter : DictionaryStringObjectJsonConverterBase<UserSettings>
{
    protected override UserSettings CreateDictionary()
    {
        return new UserSettings();
    }
}
