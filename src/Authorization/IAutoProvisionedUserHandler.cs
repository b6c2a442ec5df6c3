/*
 * Callback that receives the context of a user who was provisioned automatically.
 */
namespace Lordetro.Em2s.Application.Authorization;

public interface IAutoProvisionedUserHandler
{
    void Handle(AutoProvisionedUserContext context);
}
