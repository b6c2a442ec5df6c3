/*
 * Describes one role of a module: its name, display name, admin flag, permissions and an id built
 * from the module name and the role name. Callers build roles only through the static Create
 * overloads. The generic overload finds the module name from the module type and then calls the
 * enum overload. The enum overload decides the admin flag and passes the enum member's text as the
 * role name.
 */
using FendaVia.Em2s;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.BuildingBlocks.Modularity;

namespace Lordetro.Em2s.Application.Authorization;

/// <summary>
/// Defines a module role
/// </summary>
public sealed class RoleDefinition
{
    private readonly string moduleName;

    /// <summary>
    /// The permissions are copied into a new list, so later changes to the caller's array do not
    /// reach the role.
    /// </summary>
    private RoleDefinition(string moduleName, string role, bool isAdmin, LocalizableString displayName, params ApplicationPermission[] permissions)
    {
        this.moduleName = moduleName;
        Name = role;
        DisplayName = displayName;
        IsAdminRole = isAdmin;
        Permissions = new List<ApplicationPermission>(permissions);
    }

    /// <summary>
    /// A built-in fallback role with no permissions and no admin flag; its id is
    /// "role.CoreModule.NoneRole".
    /// </summary>
    public static readonly RoleDefinition NoneRole = Create("CoreModule", "NoneRole", LocalizableString.FromString("NoneRole"));

    public LocalizableString DisplayName { get; }

    /// <summary>
    /// Membership checks compare roles by this value, so two roles with the same module and name
    /// count as equal. For example, module "CoreModule" and role "NoneRole" give
    /// "role.CoreModule.NoneRole".
    /// </summary>
    public string Id => "role." + moduleName + "." + Name;

    public string Name { get; }
    public bool IsAdminRole { get; }
    public IReadOnlyCollection<ApplicationPermission> Permissions { get; }

    public static RoleDefinition Create<T>(Enum role, LocalizableString displayName, params ApplicationPermission[] permissions) where T : RuntimeModuleBase
    {
        ValidationHelper.IsNotNull(displayName, nameof(displayName));

        var applicationModuleAttribute = typeof(T).GetCustomAttributes(typeof(ApplicationModuleAttribute), false)
                                                  .FirstOrDefault() as ApplicationModuleAttribute;

        // The attribute is looked up on T itself (inherit is false). If it is absent, or its Name
        // is null, the CLR type name is used instead.
        var moduleName = applicationModuleAttribute?.Name ?? typeof(T).Name;

        return Create(moduleName, role, displayName, permissions);
    }

    public static RoleDefinition Create(string moduleName, Enum role, LocalizableString displayName, params ApplicationPermission[] permissions)
    {
        ValidationHelper.IsNotNull(displayName, nameof(displayName));

        // Only PlatformRoles.Administrator gives an admin role; a member of any other enum never
        // does, even if it has the same name.
        var isAdmin = role is PlatformRoles platformRole && platformRole == PlatformRoles.Administrator;

        return new RoleDefinition(moduleName, role.ToString(), isAdmin, displayName, permissions);
    }

    public static RoleDefinition Create(string moduleName, string role, LocalizableString displayName, params ApplicationPermission[] permissions)
    {
        ValidationHelper.IsNotNull(displayName, nameof(displayName));

        // Roles named by plain strings are never admin roles.
        return new RoleDefinition(moduleName, role, false, displayName, permissions);
    }
}
