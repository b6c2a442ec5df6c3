// Stand-in for a platform type: a geographic location (WGS84). Only what this project calls.
namespace FendaVia.Em2s;

public class Location
{
    public Location(double latitude, double longitude)
    {
        Latitude = latitude;
        Longitude = longitude;
    }

    public double Latitude { get; }

    public double Longitude { get; }
}
