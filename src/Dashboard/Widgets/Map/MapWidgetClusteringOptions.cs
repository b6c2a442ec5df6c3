/*
 * Holds a clustering distance, copied from map clustering options, given directly, or left at
 * zero.
 */
using Lordetro.Em2s.Application.Map;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.Map;

public class MapWidgetClusteringOptions
{
    public MapWidgetClusteringOptions(MapClusteringOptions? mapClusteringOptions)
    {
        // A null source leaves Distance at 0 rather than throwing.
        if (mapClusteringOptions is null)
        {
            return;
        }

        Distance = mapClusteringOptions.Distance;
    }

    public MapWidgetClusteringOptions(int distance)
    {
        Distance = distance;
    }

    public MapWidgetClusteringOptions()
    {
    }

    public int Distance { get; set; }
}
