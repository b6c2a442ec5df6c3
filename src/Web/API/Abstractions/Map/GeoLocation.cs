using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Map;

/// <summary>
/// 2D location.
/// </summary>
public class GeoLocation
{
    /// <summary>
    /// Construct a representation of a location within a geolocalized coordinate system.
    /// </summary>
    /// <param name="latitude">Latitude coordinate of the location (WGS84).</param>
    /// <param name="longitude">Longitude coordinate of the location (WGS84).</param>
    public GeoLocation(double? latitude, double? longitude)
    {
        // If either coordinate is missing, both stay 0.0, which can't be told apart from a real
        // location at 0,0.
        if (latitude == null || longitude == null)
            return;

        Latitude = latitude.Value;
        Longitude = longitude.Value;
    }

    /// <summary>
    /// Construct a representation of a location within a geolocalized coordinate system.
    /// </summary>
    /// <param name="location"><see cref="Location"/></param>
    public GeoLocation(Location location)
        : this(location?.Latitude, location?.Longitude)
    {
    }

    /// <summary>
    /// Used when the location is read from JSON, where both coordinates are numbers.
    /// </summary>
    [System.Text.Json.Serialization.JsonConstructor]
    private GeoLocation(double latitude, double longitude)
        : this((double?)latitude, longitude)
    {
    }

    /// <summary>
    /// The latitude.
    /// </summary>
    public double Latitude { get; }

    /// <summary>
    /// The longitude.
    /// </summary>
    public double Longitude { get; }
}
