/*
 * Holds the names of built-in grants as shared constants.
 */
namespace Lordetro.Em2s.Application.Authorization;

public static class DefaultGrants
{
    public const string KnownUser = "KnownUser";
}
