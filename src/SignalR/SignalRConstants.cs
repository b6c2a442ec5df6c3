/*
 * Holds the "hubs" path segment as a constant for SignalR hubs.
 */
namespace Lordetro.Em2s.Application.SignalR;

public static class SignalRConstants
{
    public const string HubsBaseUrl = "hubs";
}
