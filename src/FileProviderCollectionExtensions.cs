/*
 * Treats several file providers as one: watching merges their change tokens, and listing yields
 * each provider's entries in sequence order.
 */
using System.Collections.Generic;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Primitives;

namespace Lordetro.Em2s.Application;

internal static class FileProviderCollectionExtensions
{
    internal static IChangeToken? Watch(this IEnumerable<IFileProvider> fileProviders, string filter)
    {
        List<IChangeToken> list = new List<IChangeToken>();
        foreach (var fileProvider in fileProviders)
        {
            var token = fileProvider.Watch(filter);
            if (token != null)
            {
                list.Add(token);
            }
        }

        // With no tokens, NullChangeToken stands in, so callers always get a token, one that never
        // reports a change.
        if (list.Count == 0)
        {
            return NullChangeToken.Singleton;
        }

        return new CompositeChangeToken(list);
    }
    
    internal static IEnumerable<IFileInfo> GetDirectoryContents(this IEnumerable<IFileProvider> fileProviders, string subPath)
    {
        foreach (var fileProvider in fileProviders)
        {
            // Entries are not deduplicated, and providers are only queried as the caller
            // enumerates.
            foreach (var fileInfo in fileProvider.GetDirectoryContents(subPath))
            {
                yield return fileInfo;
            }
        }
    }
}
