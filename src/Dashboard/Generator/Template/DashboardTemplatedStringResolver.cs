using System.Reflection;
using System.Text.RegularExpressions;
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template;

/// <summary>
/// Replaces each <c>{Property}</c> or <c>{Property.SubProperty}</c> placeholder of a template text
/// with the value of that public property of the entity, names compared without regard to case;
/// "{Name} of {Parent.Name}" gives "Pump 1 of Site A". A placeholder naming no property is left
/// as it is, and a null value gives an empty text.
/// </summary>
internal partial class DashboardTemplatedStringResolver : IDashboardTemplatedStringResolver
{
    public string Resolve(string input, IEntityBase entity)
    {
        if (string.IsNullOrEmpty(input) || entity is null)
        {
            return input;
        }

        return Placeholder().Replace(input, match =>
        {
            object? value = entity;
            foreach (string name in match.Groups[1].Value.Split('.'))
            {
                PropertyInfo? property = value?.GetType().GetProperty(name,
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                if (property is null && value is not null)
                {
                    return match.Value;
                }

                value = property?.GetValue(value);
            }

            return value?.ToString() ?? string.Empty;
        });
    }

    [GeneratedRegex(@"\{([A-Za-z_][\w.]*)\}")]
    private static partial Regex Placeholder();
}
