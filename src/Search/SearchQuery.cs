/*
 * A search request: the term to look for plus its hierarchy context.
 */
namespace Lordetro.Em2s.Application.Search;

public class SearchQuery
{
    public string Term { get; init; }
    public SearchQueryContext Context { get; init; }
}
