/*
 * Turns a map widget layer configuration, within a map content query context, into a map layer,
 * asynchronously and cancellable.
 */
using System.Threading;
using System.Threading.Tasks;
using Lordetro.Em2s.Application.Web.API.Abstractions.Map;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.Map;

public interface IMapWidgetLayerBuilder
{
    Task<MapLayerBase> BuildAsync(MapContentQueryContext context, MapWidgetLayerConfigurationBase config,
        CancellationToken cancellationToken = default);
}
