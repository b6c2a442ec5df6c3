/*
 * Lists the ways a user can be authenticated: locally, through LDAP directories, or by federation.
 */
namespace Lordetro.Em2s.Application.Authorization;

public enum AuthenticationMethod
{    
    Local,
    OpenLdap,
    ActiveDirectory,
    Federated,
}
