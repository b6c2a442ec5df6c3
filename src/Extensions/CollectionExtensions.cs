/*
 * Adds items to any ICollection one at a time, taking them either from a sequence or from a params
 * array.
 */
namespace Lordetro.Em2s.Application.Extensions;

internal static class CollectionExtensions
{
    public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
    {
        foreach (var item in items)
        {
            collection.Add(item);
        }
    }

    public static void AddRange<T>(this ICollection<T> collection, params T[] items)
    {
        // AsEnumerable sends this call to the IEnumerable overload. Passing the array as it is
        // would select this params overload again and recurse without end.
        AddRange(collection, items.AsEnumerable());
    }
}
