namespace Lordetro.Em2s.Application.Map;

using Dashboard.Widgets.Map;

/// <summary>
///     Represents the options for clustering the map layer.
///     </summary>
public class MapClusteringOptions
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="MapClusteringOptions" /> class.
    ///     </summary>
    /// <param name="mapClusteringOptions">
    ///     The cluster options to configure the <see cref="Distance" /> of the clustering.
    ///     </param>
    public MapClusteringOptions(MapWidgetClusteringOptions? mapClusteringOptions)
    {
        // A null input is allowed and leaves Distance at 0.
        if (mapClusteringOptions is null)
        {
            return;
        }

        Distance = mapClusteringOptions.Distance;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MapClusteringOptions" /> class.
    /// </summary>
    /// <param name="distance">
    ///     The distance of the clustering.
    ///     </param>
    public MapClusteringOptions(int distance)
    {
        // Not range-checked, so a negative or zero distance is stored as given.
        Distance = distance;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="MapClusteringOptions" /> class.
    /// </summary>
    public MapClusteringOptions()
    {
    }

    /// <summary>
    ///     Gets or sets the distance of the clustering.
    ///     </summary>
    public int Distance { get; set; }
}
