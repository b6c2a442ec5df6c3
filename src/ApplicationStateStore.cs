using System.Collections.Concurrent;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;

#pragma warning disable CA1416

namespace Lordetro.Em2s.Application;

/// <summary>
/// Store volatil application that uses an <see cref="IMemoryCache"/> behind the hood
/// </summary>
public sealed class ApplicationStateStore : IDisposable
{
    /// <summary>
    /// Region key lists live in the same cache as the values, under "KEYS_OF_REGION_" followed by
    /// the region name.
    /// </summary>
    private const string RegionKeysPrefix = "KEYS_OF_REGION";

    private readonly IMemoryCache memoryCache;
    private readonly MemoryCacheEntryOptions regionKeysMemoryCacheEntryOptions;
    
    private bool disposed;

    /// <summary>
    /// Create an new store object
    /// </summary>
    public ApplicationStateStore(IOptions<MemoryCacheOptions> memoryCacheOptions)
    {
        // The store creates and owns this cache, so Dispose releases it.
        memoryCache = new MemoryCache(memoryCacheOptions);
        regionKeysMemoryCacheEntryOptions = new MemoryCacheEntryOptions() { Priority = CacheItemPriority.NeverRemove };
    }

    /// <summary>
    /// Try to get a value corresponding at the specified key
    /// </summary>
    /// <param name="region">Region containing the entry</param>
    /// <param name="key">Key</param>
    /// <param name="value">Value associated to the key</param>
    /// <typeparam name="T">Type of the returned value</typeparam>
    public bool TryGetValue<T>(string region, object key, out T? value)
    {
        ObjectDisposedException.ThrowIf(disposed, this);

        // Region and key are joined after the region's length, so region "a_b" with key "c" and
        // region "a" with key "b_c" give two keys.
        string combinedKey = $"{region.Length}:{region}_{key}";

        return memoryCache.TryGetValue(combinedKey, out value);
    }
    
    /// <summary>
    /// Set a value corresponding at the specified key 
    /// </summary>
    /// <param name="region">Region containing the entry</param>
    /// <param name="key">Key</param>
    /// <param name="value">Value to associate to the key</param>
    /// <param name="optionsDelegate"></param>
    /// <typeparam name="T"></typeparam>
    public void Set<T>(string region, object key, T value, Action<MemoryCacheEntryOptions>? optionsDelegate = null)
    {
        ObjectDisposedException.ThrowIf(disposed, this);

        MemoryCacheEntryOptions options = new MemoryCacheEntryOptions();
        optionsDelegate?.Invoke(options);

        var postEvictionCallbackRegistration = new PostEvictionCallbackRegistration()
        {
            EvictionCallback = (k, _, reason, _) =>
            {
                // Receives the combined key; a replaced entry stays listed for its new value, and
                // Remove and ClearRegion keep the list themselves (this callback may run after a new Set).
                if (reason != EvictionReason.Replaced && reason != EvictionReason.Removed)
                {
                    RemoveKeyFromRegionKeys($"{RegionKeysPrefix}_{region}", k);
                }
            }
        };

        // We need to call explicitly the HasValue method when comparing to NULL, to avoid an implicit handling of invalid operations
        if (!options.AbsoluteExpiration.HasValue &&
            !options.AbsoluteExpirationRelativeToNow.HasValue &&
            !options.SlidingExpiration.HasValue &&
            options.ExpirationTokens.Count == 0)
        {
            // Without any expiration, the entry is protected from compaction under memory
            // pressure, like the region key lists.
            options.Priority = CacheItemPriority.NeverRemove;
        }

        // Added after the caller's delegate runs, so a caller's own eviction callbacks are kept.
        options.PostEvictionCallbacks.Add(postEvictionCallbackRegistration);
        
        string combinedKey = $"{region.Length}:{region}_{key}";

        memoryCache.Set(combinedKey, value, options);
        
        // Maintains a list of keys by region to support regional removal

        string regionCacheKey = $"{RegionKeysPrefix}_{region}";

        // The set is mutated in place and stored again only when a new key is added; overwriting
        // an existing key leaves the list as is.
        if (!memoryCache.TryGetValue(regionCacheKey, out HashSet<string>? regionKeys))
        {
            regionKeys = new HashSet<string>();
        }

        if (regionKeys!.Add(combinedKey))
        {
            memoryCache.Set(regionCacheKey, regionKeys, regionKeysMemoryCacheEntryOptions);
        }
    }

    /// <summary>
    /// Remove the key (and the associated value) from the store
    /// </summary>
    /// <param name="region">Region of the object</param>
    /// <param name="key">Key</param>
    public void Remove(string region, object key)
    {
        ObjectDisposedException.ThrowIf(disposed, this);

        string combinedKey = $"{region.Length}:{region}_{key}";

        // Removing also fires the eviction callback registered in Set.
        memoryCache.Remove(combinedKey);

        string regionCacheKey = $"{RegionKeysPrefix}_{region}";

        if (memoryCache.TryGetValue(regionCacheKey, out HashSet<string>? regionKeys))
        {
            if (regionKeys!.Remove(combinedKey))
            {
                memoryCache.Set(regionCacheKey, regionKeys, regionKeysMemoryCacheEntryOptions);
            }
        }
    }

    /// <summary>
    /// Clear the content of a specific region
    /// </summary>
    /// <param name="region">Region to clear</param>
    public void ClearRegion(string region)
    {
        ObjectDisposedException.ThrowIf(disposed, this);

        string regionCacheKey = $"{RegionKeysPrefix}_{region}";
        
        if (!memoryCache.TryGetValue(regionCacheKey, out HashSet<string>? regionKeys))
        {
            return;
        }
        
        // Each Remove fires an eviction callback that changes this set, so a copy is enumerated.
        foreach (string cacheKey in regionKeys!.ToArray())
        {
            memoryCache.Remove(cacheKey);
        }

        // Remove the region cache key itself
        memoryCache.Remove(regionCacheKey);
    }

    public void Dispose()
    {
        if (disposed)
        {
            return;
        }
        
        // Marked disposed only after the cache is released, so an exception there lets Dispose be
        // tried again.
        memoryCache.Dispose();

        disposed = true;
    }

    private void RemoveKeyFromRegionKeys(string regionCacheKey, object key)
    {
        if (memoryCache.TryGetValue(regionCacheKey, out HashSet<string>? regionKeys))
        {
            if (regionKeys!.Remove($"{key}"))
            {
                memoryCache.Set(regionCacheKey, regionKeys, regionKeysMemoryCacheEntryOptions);
            }
        }
    }
}

/// <summary>
/// Extension methods of <see cref="ApplicationStateStore"/>
/// </summary>
public static class ApplicationStateStoreExtensions
{
    /// <summary>
    /// Set an new entry value with a time to live in the specified store
    /// </summary>
    public static void Set<T>(this ApplicationStateStore applicationStateStore, string region, object key, T value, TimeSpan timeToLive)
    {
        // The time to live counts from this call, not from the last read.
        applicationStateStore.Set(region, key, value, opt => opt.AbsoluteExpirationRelativeToNow = timeToLive);
    }

    /// <summary>
    /// Initialize a region of the specified store with the given entries
    /// </summary>
    public static void Initialize<TKey, TValue>(this ApplicationStateStore applicationStateStore, string region, Dictionary<TKey, TValue> entries, bool clearRegionBefore = true, Action<MemoryCacheEntryOptions>? optionsDelegate = null) where TKey : notnull
    {
        // With clearRegionBefore false, existing entries stay and keys also present in entries are
        // overwritten.
        if (clearRegionBefore)
        {
            applicationStateStore.ClearRegion(region);
        }

        foreach ((TKey? key, TValue? value) in entries)
        {
            applicationStateStore.Set(region, key, value, optionsDelegate);
        }
    }

}
#pragma warning restore CA1416
