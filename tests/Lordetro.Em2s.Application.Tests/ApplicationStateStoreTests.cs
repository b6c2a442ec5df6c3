/*
 * Tests ApplicationStateStore, a value store grouped by region and key: setting, reading, removing
 * and clearing entries, expiry after a time to live, and an Initialize that keeps older entries.
 * Each test builds its own store from default MemoryCacheOptions and disposes it at the end, so no
 * entry passes from one test to the next.
 */
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;
using Xunit;

namespace Lordetro.Em2s.Application.Tests;

public class ApplicationStateStoreTests
{
    private static ApplicationStateStore CreateStore() => new(Options.Create(new MemoryCacheOptions()));

    [Fact]
    public async Task M4_values_are_kept_by_region_and_key_until_removed_or_cleared()
    {
        using var store = CreateStore();
        // Initialize loads both pairs into "users". The set into "other" and the removal of "b"
        // check that regions are kept apart and that Remove takes out a single key.
        store.Initialize("users", new Dictionary<string, int> { ["a"] = 1, ["b"] = 2 });
        store.Set("other", "a", 10);
        store.Remove("users", "b");

        Assert.True(store.TryGetValue("users", "a", out int a));
        Assert.Equal(1, a);
        Assert.False(store.TryGetValue<int>("users", "b", out _));

        store.Set("users", "a", 3);
        // ClearRegion must drop every key of "users", even one just overwritten by Set, while the
        // same key "a" in "other" keeps its value of 10.
        store.ClearRegion("users");

        Assert.False(store.TryGetValue<int>("users", "a", out _));
        Assert.True(store.TryGetValue("other", "a", out int other));
        Assert.Equal(10, other);

        // Entries set again after a removal are cleared too, once the late eviction callbacks ran.
        store.Initialize("rates", new Dictionary<string, double> { ["EUR"] = 1.0, ["USD"] = 1.1 });
        // The second Initialize replaces both rates, and the Remove and Set replace EUR again, so
        // each of these steps leaves an eviction behind it.
        store.Initialize("rates", new Dictionary<string, double> { ["EUR"] = 1.2, ["USD"] = 1.4 });
        store.Remove("rates", "EUR");
        store.Set("rates", "EUR", 1.3);
        // The 100 ms pause lets those evictions run before ClearRegion, which must still reach the
        // EUR written at 1.3 after them.
        await Task.Delay(100);
        store.ClearRegion("rates");

        Assert.False(store.TryGetValue<double>("rates", "EUR", out _));
        Assert.False(store.TryGetValue<double>("rates", "USD", out _));
    }

    [Fact]
    public async Task M4_a_value_expires_after_its_time_to_live()
    {
        using var store = CreateStore();
        // With a time to live of 500 ms the value can be read at once; after an 800 ms wait a read
        // finds nothing.
        store.Set("session", "token", "t", TimeSpan.FromMilliseconds(500));

        Assert.True(store.TryGetValue("session", "token", out string _));
        await Task.Delay(800);
        Assert.False(store.TryGetValue("session", "token", out string _));
    }

    [Fact]
    public void M4_initialize_without_clearing_keeps_other_entries()
    {
        using var store = CreateStore();
        store.Set("r", "kept", 1);
        // With clearRegionBefore set to false, the key "kept" that was set earlier must stay
        // beside the new key.
        store.Initialize("r", new Dictionary<string, int> { ["new"] = 2 }, clearRegionBefore: false);

        Assert.True(store.TryGetValue("r", "kept", out int _));
        Assert.True(store.TryGetValue("r", "new", out int _));
    }
}
