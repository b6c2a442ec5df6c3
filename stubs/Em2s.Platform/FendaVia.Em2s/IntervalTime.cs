// Stand-in for platform time interval types and their splitting helper. Only what this project calls.
namespace FendaVia.Em2s;

/// <summary>An interval of time from <see cref="Start"/> to <see cref="End"/>.</summary>
public class IntervalTime
{
    public IntervalTime(DateTime start, DateTime end)
    {
        if (end < start)
        {
            throw new ArgumentException("The end must not be before the start.", nameof(end));
        }

        Start = start;
        End = end;
    }

    public DateTime Start { get; }

    public DateTime End { get; }

    public override string ToString() => $"[{Start:O}, {End:O}]";
}

/// <summary>An interval with both bounds set.</summary>
public class FiniteIntervalTime : IntervalTime
{
    public FiniteIntervalTime(DateTime start, DateTime end) : base(start, end)
    {
    }
}

public static class TimeSeriesIntervalTimeHelper
{
    /// <summary>
    /// Cuts time into steps of <paramref name="step"/> from the earliest start, and gives for each
    /// step that some interval crosses the items in it with their interval clipped to the step.
    /// </summary>
    public static IEnumerable<IntervalTimeGroup<T>> Split<T>(IEnumerable<T> items, Func<T, IntervalTime> intervalSelector, TimeSpan step)
    {
        ValidationHelper.IsNotNull(items, nameof(items));
        ValidationHelper.IsNotNull(intervalSelector, nameof(intervalSelector));
        ValidationHelper.IsGreaterThan(step, TimeSpan.Zero, nameof(step));

        var intervals = items.Select(item => (Item: item, Interval: intervalSelector(item))).ToList();
        if (intervals.Count == 0)
        {
            yield break;
        }

        var end = intervals.Max(i => i.Interval.End);
        for (var stepStart = intervals.Min(i => i.Interval.Start); ; stepStart += step)
        {
            var stepEnd = stepStart + step;
            var isLast = stepEnd >= end;
            var groupItems = intervals
                .Where(i => (i.Interval.Start < stepEnd && i.Interval.End > stepStart)
                            || (i.Interval.Start == i.Interval.End && i.Interval.Start >= stepStart
                                && (i.Interval.Start < stepEnd || isLast)))
                .Select(i => new IntervalTimeGroupItem<T>(i.Item, new IntervalTime(
                    i.Interval.Start > stepStart ? i.Interval.Start : stepStart,
                    i.Interval.End < stepEnd ? i.Interval.End : stepEnd)))
                .ToList();
            if (groupItems.Count > 0)
            {
                yield return new IntervalTimeGroup<T>(groupItems);
            }

            if (isLast)
            {
                yield break;
            }
        }
    }
}

public class IntervalTimeGroup<T>
{
    public IntervalTimeGroup(IReadOnlyList<IntervalTimeGroupItem<T>> items)
    {
        Items = items;
    }

    public IReadOnlyList<IntervalTimeGroupItem<T>> Items { get; }
}

public class IntervalTimeGroupItem<T>
{
    public IntervalTimeGroupItem(T item, IntervalTime intervalTime)
    {
        Item = item;
        IntervalTime = intervalTime;
    }

    public T Item { get; }

    public IntervalTime IntervalTime { get; }
}
