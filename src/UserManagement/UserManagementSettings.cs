/*
 * Init-only user management settings whose collections default to empty arrays. A settings object
 * built without an initializer therefore has empty roles, profiles, manageable role ids and
 * authentication methods, and a null hierarchy name.
 */
using System;
using System.Collections.Generic;
using Lordetro.Em2s.Application.Authorization;

namespace Lordetro.Em2s.Application.UserManagement
{
    public class UserManagementSettings
    {
        public UserManagementSettings()
        {
            Profiles = Array.Empty<ProfileDefinition>();
            Roles = Array.Empty<RoleDefinition>();
            ManageableRolesIds = Array.Empty<string>();
            ConfiguredAuthenticationMethods = Array.Empty<AuthenticationMethod>();
        }

        public IReadOnlyCollection<RoleDefinition> Roles { get; init; }

        public IReadOnlyCollection<string> ManageableRolesIds { get; init; }

        public IReadOnlyCollection<ProfileDefinition> Profiles { get; init; }

        public string HierarchyName { get; init; }

        public IReadOnlyCollection<AuthenticationMethod> ConfiguredAuthenticationMethods { get; init; }
    }
}
