/*
 * Named options holding the implementation type registered for one search source name.
 */
namespace Lordetro.Em2s.Application.Search;

public class SearchSourceProviderOptions
{
    public Type SourceType { get; set; }
}
