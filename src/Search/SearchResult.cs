/*
 * Search results grouped into titled categories of items. Categories and Items default to empty
 * arrays rather than null when an initializer does not set them.
 */
namespace Lordetro.Em2s.Application.Search;

public class SearchResult
{
    public IReadOnlyCollection<SearchResultCategory> Categories { get; init; } = Array.Empty<SearchResultCategory>();
}

public class SearchResultCategory
{
    public string Title { get; init; }
    public IReadOnlyCollection<SearchResultItem> Items { get; init; } = Array.Empty<SearchResultItem>();
}

public class SearchResultItem
{
    public string Id { get; init; }
    public string Title { get; init; }
    public string Tooltip { get; init; }
}
