/*
 * Settings of a marker layer: the entity type shown, optional time series and dashboard tags, a
 * color scale with fallback colors for a missing series or sample, and clustering.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets.Map;

public class MapWidgetMarkerLayerConfiguration : MapWidgetLayerConfigurationBase
{
    public string EntityType { get; set; }

    public string? TimeSeriesTag { get; set; }
    public string? DashboardTag { get; set; }

    public ColorScale?  ColorScale { get; set; }

    public string? ColorForTimeSeriesNotFound { get; set; }

    public string? ColorForNoneOrMissingSample { get; set; }

    public bool EnableClustering { get; set; }

    public MapWidgetClusteringOptions? ClusteringOptions { get; set; }
}
