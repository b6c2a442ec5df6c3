/*
 * Settings object carrying a single language code.
 */
namespace Lordetro.Em2s.Application.Settings;

public class CultureUserSettings
{
    public string LanguageCode { get; init; }
}
