/*
 * Pairs a map content source id with a provider type. MapConfigurationExtensions creates one as a
 * singleton, using the source type's short name as the id.
 */
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Map;

internal class MapContentProviderRegistration
{
    public MapContentProviderRegistration(string mapSourceId, Type mapContentProviderType)
    {
        ValidationHelper.IsNotNullOrWhiteSpace(mapSourceId, nameof(mapSourceId));
        ValidationHelper.IsNotNull(mapContentProviderType, nameof(mapContentProviderType));

        // The type arrives as a Type value, so the interface is checked at run time; for example,
        // typeof(string) throws ArgumentException.
        if (!typeof(IMapContentProvider).IsAssignableFrom(mapContentProviderType))
        {
            throw new ArgumentException(
                $"Type {mapContentProviderType.FullName} is not implementing {nameof(IMapContentProvider)}");
        }

        MapSourceId = mapSourceId;
        MapContentProviderType = mapContentProviderType;
    }

    public string MapSourceId { get; }

    public Type MapContentProviderType { get; }
}
