/*
 * Supplies extra map layers for a query synchronously, though it still takes a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Map;

public interface IMapViewConfigurationAdditionalMapLayersProvider
{
    IEnumerable<MapLayerBase> Get(MapContentQuery query, CancellationToken cancellationToken = default);
}
