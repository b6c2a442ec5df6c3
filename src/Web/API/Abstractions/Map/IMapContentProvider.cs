/*
 * Builds map content for a map query, asynchronously with optional cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.Map;

public interface IMapContentProvider
{
    Task<MapContent> GetAsync(MapContentQuery query, CancellationToken cancellationToken = default);
}
