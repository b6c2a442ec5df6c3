namespace Lordetro.Em2s.Application.Authorization;

/// <summary>
/// Model representing a user with its associated information 
/// </summary>
public class User
{
    public AuthenticationMethod AuthenticationMethod { get; init; }
    public string Email { get; init; }
    public string FirstName { get; init; }
    public bool IsActive { get; init; }
    public bool IsCurrent { get; init; }
    public bool IsLocal { get; init; }
    public string Language { get; init; }
    public string LastName { get; init; }
    public string Phone { get; init; }
    /// <summary>
    /// Profiles assigned to the user per hierarchy node.
    /// </summary>
    public HierarchyNodeProfileAssociation[] Profiles { get; init; }
    public string[] Roles { get; init; }
    public string UserName { get; init; }
    public bool DenyDetailAccess { get; init; }

    /// <summary>
    /// Indicates that the user is allowed to interact with the application.
    /// </summary>
    public bool IsRegisteredInCurrentApplication { get; init; }
}
