/*
 * Attribute for a module class whose version should be shown, with an optional display name given
 * either as a resource lookup or as a literal string.
 */
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.BuildingBlocks.Modularity;

/// <summary>
/// Attribute to specify if a module's version needs to be shown.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class ShowVersionAttribute : Attribute
{
    /// <summary>
    /// With this constructor, ModuleDisplayNameInVersion stays null, so code that reads it has to
    /// handle a missing name.
    /// </summary>
    public ShowVersionAttribute()
    {
    }

    public ShowVersionAttribute(Type resourceType, string resourceKey)
    {
        this.ModuleDisplayNameInVersion = LocalizableString.FromResource(resourceType, resourceKey);
    }

    public ShowVersionAttribute(string moduleDisplayNameInVersion)
    {
        this.ModuleDisplayNameInVersion = LocalizableString.FromString(moduleDisplayNameInVersion);
    }

    public LocalizableString ModuleDisplayNameInVersion { get; }
}
