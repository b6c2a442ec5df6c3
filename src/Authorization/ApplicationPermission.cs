using System.Reflection;
using FendaVia.Em2s;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.BuildingBlocks.Modularity;

namespace Lordetro.Em2s.Application.Authorization;

/// <summary>
/// An <see cref="PermissionDefinition"/> implementation with application type.
/// </summary>
public sealed class ApplicationPermission : PermissionDefinition
{
    /// <summary>
    /// Initializes an instance of <see cref="ApplicationPermission"/> class.
    /// </summary>
    /// <param name="moduleName">The module name to bind to.</param>
    /// <param name="name">The permission name.</param>
    /// <param name="displayName">Localizable permission display name.</param>
    private ApplicationPermission(string moduleName, string name, LocalizableString displayName)
        : base(moduleName, name, displayName) { }

    /// <summary>
    /// Gets the type of this permission.
    /// </summary>
    /// <value>
    /// This property will always be <see cref="PermissionDefinitionType.Application"/>.
    /// </value>
    public override PermissionDefinitionType Type => PermissionDefinitionType.Application;

    /// <summary>
    /// Create a new instance of <see cref="ApplicationPermission"/>.
    /// </summary>
    /// <typeparam name="T">Type of <see cref="RuntimeModuleBase"/> this permission is to be bound to.</typeparam>
    /// <param name="name">Permission name.</param>
    /// <param name="displayName">Permission display name.</param>
    /// <param name="childPermissions">List of children permissions.</param>
    /// <returns>The <see cref="ApplicationPermission"/>.</returns>
    public static ApplicationPermission Create<T>(string name, LocalizableString displayName, params ApplicationPermission[] childPermissions) where T : RuntimeModuleBase {
        // The module attribute is looked up without inheritance, so a module class that only
        // inherits the attribute binds under its own type name instead.
        return Create(typeof(T).GetCustomAttribute<ApplicationModuleAttribute>(false)?.Name ?? typeof(T).Name, name, displayName, childPermissions);
    }

    /// <summary>
    /// Create a new instance of <see cref="ApplicationPermission"/>.
    /// </summary>
    /// <param name="moduleName">The module name to bind to.</param>
    /// <param name="name">Permission name.</param>
    /// <param name="displayName">Permission display name.</param>
    /// <param name="childPermissions">List of children permissions.</param>
    /// <returns>The <see cref="ApplicationPermission"/>.</returns>
    public static ApplicationPermission Create(string moduleName, string name, LocalizableString displayName, params ApplicationPermission[] childPermissions) {
        // Module and permission names must contain non-whitespace text and the display name must
        // be set, so no permission is bound to a blank module or name.
        ValidationHelper.IsNotNullOrWhiteSpace(moduleName, nameof(moduleName));
        ValidationHelper.IsNotNullOrWhiteSpace(name, nameof(name));
        ValidationHelper.IsNotNull(displayName, nameof(displayName));

        var permission = new ApplicationPermission(moduleName, name, displayName);

        // Children are attached in the order given; a call with no children creates a leaf
        // permission.
        foreach (var childPermission in childPermissions) {
            permission.AddChild(childPermission);
        }

        return permission;
    }
}
