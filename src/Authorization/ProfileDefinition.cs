using FendaVia.Em2s;
using FendaVia.Em2s.Runtime;

using Lordetro.Em2s.Application.BuildingBlocks.Modularity;

namespace Lordetro.Em2s.Application.Authorization;

/// <summary>
/// Represents a set of permissions.
/// </summary>
public sealed class ProfileDefinition
{
    /// <summary>
    /// NoneProfile allows anyone to access a resource in the hierarchy.
    /// </summary>
    public static readonly ProfileDefinition NoneProfile = Create("CoreModule", nameof(NoneProfile), LocalizableString.FromString(nameof(NoneProfile)));
    private readonly string moduleName;

    /// <summary>
    /// Private so every instance goes through Create, which checks the display name first. The
    /// permissions array is copied into a new list, so later changes to the caller's array do not
    /// alter the profile.
    /// </summary>
    private ProfileDefinition(string moduleName, string name, LocalizableString displayName, params ProfilePermission[] permissions)
    {
        Name = name;
        DisplayName = displayName;
        this.moduleName = moduleName;
        Permissions = new List<ProfilePermission>(permissions);
    }

    /// <summary>
    /// Gets the display name.
    /// </summary>
    public LocalizableString DisplayName { get; }

    /// <summary>
    /// Gets the unique identifier.
    /// </summary>
    public string Id
    {
        // Built from module and name, so it is unique only if names are unique within a module.
        // For example, module CoreModule and name NoneProfile give
        // "profile.CoreModule.NoneProfile".
        get
        {
            return $"profile.{moduleName}.{Name}";
        }
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Gets the permissions.
    /// </summary>
    public IReadOnlyCollection<ProfilePermission> Permissions { get; }

    /// <summary>
    /// Create a new <see cref="ProfileDefinition" /> instance from the specified profile and display name.
    /// </summary>
    /// <typeparam name="T">The type of the module.</typeparam>
    /// <param name="profile">The profile.</param>
    /// <param name="displayName">The display name.</param>
    /// <param name="permissions">The permissions.</param>
    /// <returns>The newly created <see cref="ProfileDefinition" /></returns>
    public static ProfileDefinition Create<T>(Enum profile, LocalizableString displayName, params ProfilePermission[] permissions)
        where T : RuntimeModuleBase
    {
        // profile is not null-checked here; a null Enum throws on ToString, before any module
        // lookup.
        ValidationHelper.IsNotNull(displayName, nameof(displayName));
        return Create<T>(profile.ToString(), displayName, permissions);
    }

    /// <summary>
    /// Create a new <see cref="ProfileDefinition" /> instance from the specified profile and display name.
    /// </summary>
    /// <typeparam name="T">The type of the module.</typeparam>
    /// <param name="profile">The profile.</param>
    /// <param name="displayName">The display name.</param>
    /// <param name="permissions">The permissions.</param>
    /// <returns>The newly created <see cref="ProfileDefinition" /></returns>
    public static ProfileDefinition Create<T>(string profile, LocalizableString displayName, params ProfilePermission[] permissions)
        where T : RuntimeModuleBase
    {
        ValidationHelper.IsNotNull(displayName, nameof(displayName));
        // The module name comes from the ApplicationModuleAttribute on T, not inherited
        // attributes, and falls back to T's class name when the attribute is absent or its Name is
        // null. Changing either changes every Id built from it.
        return Create(
            (typeof(T).GetCustomAttributes(typeof(ApplicationModuleAttribute), false).FirstOrDefault() as ApplicationModuleAttribute)?.Name
            ?? typeof(T).Name,
            profile,
            displayName,
            permissions);
    }

    /// <summary>
    /// Create a new <see cref="ProfileDefinition" /> instance from the specified profile and display name.
    /// </summary>
    /// <param name="moduleName">The module name.</param>
    /// <param name="profile">The profile.</param>
    /// <param name="displayName">The display name.</param>
    /// <param name="permissions">The permissions.</param>
    /// <returns>The newly created <see cref="ProfileDefinition" /></returns>
    public static ProfileDefinition Create(string moduleName, string profile, LocalizableString displayName, params ProfilePermission[] permissions)
    {
        // moduleName and profile are not validated here, unlike ProfilePermission.Create, so a
        // null or empty module name still yields an Id such as "profile..Name".
        ValidationHelper.IsNotNull(displayName, nameof(displayName));
        return new ProfileDefinition(moduleName, profile, displayName, permissions);
    }

    /// <summary>
    /// Create a new <see cref="ProfileDefinition" /> instance from the specified profile and display name.
    /// </summary>
    /// <param name="moduleName">The module name.</param>
    /// <param name="profile">The profile.</param>
    /// <param name="displayName">The display name.</param>
    /// <param name="permissions">The permissions.</param>
    /// <returns>The newly created <see cref="ProfileDefinition" /></returns>
    public static ProfileDefinition Create(string moduleName, Enum profile, LocalizableString displayName, params ProfilePermission[] permissions)
    {
        ValidationHelper.IsNotNull(displayName, nameof(displayName));
        return new ProfileDefinition(moduleName, profile.ToString(), displayName, permissions);
    }
}
