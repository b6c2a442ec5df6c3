using System.Reflection;

using FendaVia.Em2s;
using FendaVia.Em2s.Runtime;

using Lordetro.Em2s.Application.BuildingBlocks.Modularity;

namespace Lordetro.Em2s.Application.Authorization;

/// <summary>
/// Profile permissions allow a particular profile to access a hierarchy node.
/// </summary>
public sealed class ProfilePermission : PermissionDefinition
{
    /// <summary>
    /// Private so instances come only from Create, which validates the names and attaches children.
    /// </summary>
    private ProfilePermission(string moduleName, string name, LocalizableString displayName)
        : base(moduleName, name, displayName)
    {
    }

    /// <summary>
    /// Gets the type of the permission definition
    /// </summary>
    public override PermissionDefinitionType Type
    {
        get
        {
            return PermissionDefinitionType.Profile;
        }
    }

    /// <summary>
    /// Perform an implicit conversion from <see cref="ProfilePermission" /> to <see cref="string" />.
    /// </summary>
    /// <param name="permission">The permission.</param>
    /// <returns>The result of the conversion.</returns>
    public static implicit operator string(ProfilePermission permission)
    {
        // Lets a permission be passed where a name string is expected, such as
        // GrantAttribute(string). Only the Name is kept, so permissions with the same name in
        // different modules give the same string. A null permission throws here.
        return permission.Name;
    }

    /// <summary>
    /// Create a new following the module structure
    /// </summary>
    /// <typeparam name="T">The type of the module.</typeparam>
    /// <param name="name">The profile name.</param>
    /// <param name="displayName">The profile displayname.</param>
    /// <param name="childPermissions">The permissions of this profile.</param>
    /// <returns>The newly created <see cref="ProfilePermission" /></returns>
    public static ProfilePermission Create<T>(string name, LocalizableString displayName, params ProfilePermission[] childPermissions)
        where T : RuntimeModuleBase
    {
        // The module name comes from ApplicationModuleAttribute declared directly on T, falling
        // back to T's type name. This mirrors ProfileDefinition.Create<T>, so both resolve the
        // same module name.
        return Create(
            typeof(T).GetCustomAttribute<ApplicationModuleAttribute>(false)?.Name
            ?? typeof(T).Name,
            name,
            displayName,
            childPermissions);
    }

    /// <summary>
    /// Create a new following the module structure
    /// </summary>
    /// <param name="moduleName">The module name.</param>
    /// <param name="name">The profile name.</param>
    /// <param name="displayName">The profile displayname.</param>
    /// <param name="childPermissions">The permissions of this profile.</param>
    /// <returns>The newly created <see cref="ProfilePermission" /></returns>
    public static ProfilePermission Create(string moduleName, string name, LocalizableString displayName, params ProfilePermission[] childPermissions)
    {
        // Whitespace-only names are rejected so a permission never has a blank module or name.
        ValidationHelper.IsNotNullOrWhiteSpace(moduleName, nameof(moduleName));
        ValidationHelper.IsNotNullOrWhiteSpace(name, nameof(name));
        ValidationHelper.IsNotNull(displayName, nameof(displayName));

        ProfilePermission permission = new(moduleName, name, displayName);

        // Children are attached in array order. Static fields that pass WorkspaceAccess as a child
        // need it initialised first, so it must stay declared above them.
        foreach (ProfilePermission child in childPermissions)
        {
            permission.AddChild(child);
        }

        return permission;
    }
}
