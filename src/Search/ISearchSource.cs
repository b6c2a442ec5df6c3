using System.Threading;
using System.Threading.Tasks;

namespace Lordetro.Em2s.Application.Search;

/// <summary>
/// Represents a source capable of performing search operations.
/// </summary>
public interface ISearchSource
{
    /// <summary>
    /// Performs a search asynchronously based on the provided query.
    /// </summary>
    /// <param name="query">The search query containing criteria for the search operation.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>A task that represents the asynchronous search operation, with a result of type <see cref="SearchResult"/> containing resulting hierarchy nodes.</returns>
    Task<SearchResult> SearchAsync(SearchQuery query, CancellationToken cancellationToken = default);
}
