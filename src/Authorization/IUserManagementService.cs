/*
 * Manages user accounts: adding, reading, updating and deleting users, changing and resetting
 * passwords, LDAP lookup and settings.
 */
using System.Threading.Tasks;
using Lordetro.Em2s.Application.UserManagement;

namespace Lordetro.Em2s.Application.Authorization;

public interface IUserManagementService
{
    Task<User> AddAsync(User user, string password);

    /// <summary>
    /// ChangePasswordAsync takes no user id, unlike ResetPasswordAsync, which names the target
    /// user.
    /// </summary>
    Task ChangePasswordAsync(string oldPassword, string newPassword);

    Task DeleteAsync(string userId);

    Task<User> GetCurrentUserAsync();

    Task<User> GetUserAsync(string userId);

    Task<User> GetUserFromLdapAsync(string userId);

    Task<User[]> GetUsersAsync();

    Task ResetPasswordAsync(string userId, string newPassword);
    
    Task UpdateAsync(User user);

    Task<UserManagementSettings> GetUserManagementSettings();

    Task<bool> CanBeManagedByCurrentUser(User user);
}
