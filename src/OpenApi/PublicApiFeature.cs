/*
 * Internal constant naming the public API feature.
 */
namespace Lordetro.Em2s.Application.OpenApi;

internal static class PublicApiFeature
{
    public const string Name = "PublicApi";
}
