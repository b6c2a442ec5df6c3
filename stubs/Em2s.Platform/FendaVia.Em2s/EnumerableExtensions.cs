// Stand-in for platform collection helpers. Only what this project calls.
using System.Collections;
using System.Collections.ObjectModel;
using System.Runtime.ExceptionServices;

namespace FendaVia.Em2s;

public static class EnumerableExtensions
{
    /// <summary>The items and all their descendants, depth first, each item before its children.</summary>
    public static IEnumerable<T> RecursiveSelect<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> childrenSelector)
    {
        ValidationHelper.IsNotNull(source, nameof(source));
        ValidationHelper.IsNotNull(childrenSelector, nameof(childrenSelector));
        foreach (var item in source)
        {
            yield return item;
            var children = childrenSelector(item);
            if (children == null)
            {
                continue;
            }

            foreach (var descendant in children.RecursiveSelect(childrenSelector))
            {
                yield return descendant;
            }
        }
    }

    public static IReadOnlyCollection<T> ToReadOnlyCollection<T>(this IEnumerable<T> source) =>
        new ReadOnlyCollection<T>(source.ToList());

    /// <summary>The items that are instances of <paramref name="type"/>, typed as <typeparamref name="T"/>.</summary>
    public static IEnumerable<T> OfType<T>(this IEnumerable source, Type type)
    {
        ValidationHelper.IsNotNull(type, nameof(type));
        return source.OfType<T>().Where(item => type.IsInstanceOfType(item));
    }

    /// <summary>Throws when an item is null.</summary>
    public static void AllItemsAreNotNull<T>(this IEnumerable<T> source)
    {
        ValidationHelper.IsNotNull(source, nameof(source));
        if (source.Any(item => item == null))
        {
            throw new ArgumentException("One item in the collection is null.", nameof(source));
        }
    }
}

public static class ParallelHelper
{
    /// <summary>
    /// Runs the body on each item in parallel; a single failure is rethrown as it is rather than
    /// wrapped in an <see cref="AggregateException"/>.
    /// </summary>
    public static void ForEach<T>(IEnumerable<T> source, ParallelOptions options, Action<T> body)
    {
        try
        {
            Parallel.ForEach(source, options, body);
        }
        catch (AggregateException e) when (e.InnerExceptions.Count == 1)
        {
            ExceptionDispatchInfo.Capture(e.InnerExceptions[0]).Throw();
        }
    }
}
