namespace Lordetro.Em2s.Application.Web.API.Abstractions.Map;

/// <summary>
/// To use for map marker linked to entities.
/// </summary>
public class EntityMapMarker : MapMarkerBase
{
}
