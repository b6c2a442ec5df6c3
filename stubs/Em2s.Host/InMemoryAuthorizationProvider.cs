// Stand-in for a platform service: keeps the profiles, roles and permissions that the platform and
// the modules define (each module through its ConfigureAuthorization hook) and looks them up by name.
using Lordetro.Em2s.Application.Authorization;

namespace FendaVia.Em2s.Runtime.Hosting;

public class InMemoryAuthorizationProvider : IAuthorizationProvider
{
    /// <summary>The module name of the platform's own roles and profiles.</summary>
    public const string CoreModule = "CoreModule";

    private readonly List<(string Module, ProfileDefinition Definition)> profiles = new();
    private readonly List<(string Module, RoleDefinition Definition)> roles = new();
    private readonly List<PermissionDefinition> permissions = new();

    public InMemoryAuthorizationProvider()
    {
        var platform = ForModule(CoreModule);
        foreach (var role in Enum.GetValues<PlatformRoles>())
        {
            platform.AddRole(role, LocalizableString.FromResource(typeof(AuthorizationResources), $"{role}Role"));
        }

        foreach (var profile in Enum.GetValues<PlatformProfiles>())
        {
            platform.AddProfile(profile, LocalizableString.FromResource(typeof(AuthorizationResources), $"{profile}Profile"));
        }
    }

    /// <summary>The context through which a module adds its definitions.</summary>
    public IAuthorizationConfigurationContext ForModule(string moduleName)
    {
        ValidationHelper.IsNotNullOrWhiteSpace(moduleName, nameof(moduleName));
        return new ModuleContext(this, moduleName);
    }

    public Task<PermissionDefinition> GetPermissionAsync(string permission) =>
        Task.FromResult(permissions
            .Concat(profiles.SelectMany(p => p.Definition.Permissions))
            .Concat(roles.SelectMany(r => r.Definition.Permissions))
            .FirstOrDefault(p => p.Name == permission));

    public Task<ProfileDefinition> GetProfileAsync(string profile) =>
        Task.FromResult(profiles.Select(p => p.Definition).FirstOrDefault(p => p.Name == profile));

    public Task<ProfileDefinition[]> GetProfilesAsync(params string[] filter) =>
        Task.FromResult(profiles.Select(p => p.Definition).Where(p => filter.Length == 0 || filter.Contains(p.Name)).ToArray());

    public Task<RoleDefinition> GetRoleAsync(string role) =>
        Task.FromResult(roles.Select(r => r.Definition).FirstOrDefault(r => r.Name == role));

    public Task<RoleDefinition[]> GetRolesAsync(params string[] filter) =>
        Task.FromResult(roles.Select(r => r.Definition).Where(r => filter.Length == 0 || filter.Contains(r.Name)).ToArray());

    private int IndexOfProfile(Enum profile)
    {
        var index = profiles.FindIndex(p => p.Definition.Name == profile.ToString());
        return index >= 0 ? index : throw new KeyNotFoundException($"The profile '{profile}' is not defined.");
    }

    private int IndexOfRole(Enum role)
    {
        var index = roles.FindIndex(r => r.Definition.Name == role.ToString());
        return index >= 0 ? index : throw new KeyNotFoundException($"The role '{role}' is not defined.");
    }

    private sealed class ModuleContext(InMemoryAuthorizationProvider provider, string moduleName) : IAuthorizationConfigurationContext
    {
        public void AddProfile(Enum profile, LocalizableString displayName, params ProfilePermission[] permissions)
        {
            ValidationHelper.IsNotNull(profile, nameof(profile));
            if (provider.profiles.Any(p => p.Definition.Name == profile.ToString()))
            {
                throw new MultipleRegistrationNotAllowedException($"The profile '{profile}' is already defined.");
            }

            provider.profiles.Add((moduleName, ProfileDefinition.Create(moduleName, profile, displayName, permissions)));
        }

        public void AddRole(Enum role, LocalizableString displayName, params ApplicationPermission[] permissions)
        {
            ValidationHelper.IsNotNull(role, nameof(role));
            if (provider.roles.Any(r => r.Definition.Name == role.ToString()))
            {
                throw new MultipleRegistrationNotAllowedException($"The role '{role}' is already defined.");
            }

            provider.roles.Add((moduleName, RoleDefinition.Create(moduleName, role, displayName, permissions)));
        }

        public void GrantPermissionsForProfile(Enum profile, params ProfilePermission[] permissions)
        {
            var index = provider.IndexOfProfile(profile);
            var (module, definition) = provider.profiles[index];
            var granted = definition.Permissions.Concat(permissions).DistinctBy(p => p.Id).ToArray();
            provider.profiles[index] = (module, ProfileDefinition.Create(module, definition.Name, definition.DisplayName, granted));
        }

        public void GrantPermissionsForRole(Enum role, params ApplicationPermission[] permissions)
        {
            var index = provider.IndexOfRole(role);
            var (module, definition) = provider.roles[index];
            var granted = definition.Permissions.Concat(permissions).DistinctBy(p => p.Id).ToArray();
            provider.roles[index] = (module, RoleDefinition.Create(module, role, definition.DisplayName, granted));
        }

        public void RegisterPermission(ProfilePermission permission)
        {
            ValidationHelper.IsNotNull(permission, nameof(permission));
            if (!provider.permissions.Any(p => p.Id == permission.Id))
            {
                provider.permissions.Add(permission);
            }
        }
    }
}
