/*
 * An internal bus event that carries the identifier of a user.
 */
using Lordetro.Em2s.Bus;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.UserManagement;

public interface IUserEventInfo : IInternalEvent
{
    public string UserId { get; }
}
