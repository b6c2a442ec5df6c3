// Stand-in for platform date and time helpers. Only what this project calls.
namespace FendaVia.Em2s;

public static class DateTimeHelper
{
    /// <summary>The greatest UTC time without a fraction of second.</summary>
    public static readonly DateTime UtcMaxValueInSeconds =
        new(DateTime.MaxValue.Ticks - DateTime.MaxValue.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc);

    /// <summary>The time without its fraction of second, its kind kept.</summary>
    public static DateTime RoundToSeconds(DateTime time) =>
        new(time.Ticks - time.Ticks % TimeSpan.TicksPerSecond, time.Kind);
}

public static class DateTimeExtensions
{
    /// <summary>The time without its fraction of second, its kind kept.</summary>
    public static DateTime RoundToSeconds(this DateTime time) => DateTimeHelper.RoundToSeconds(time);

    /// <summary>Throws when <paramref name="value"/> is not later than <paramref name="limit"/>.</summary>
    public static void IsGreaterThan(this DateTime value, DateTime limit)
    {
        if (value <= limit)
        {
            throw new ArgumentOutOfRangeException(nameof(value), value, $"Must be later than {limit:O}.");
        }
    }
}

/// <summary>Gives the current time.</summary>
public interface ITimeService
{
    DateTime GetCurrentUtcTime();
}

/// <summary>The time service reading the system clock.</summary>
public sealed class SystemTimeService : ITimeService
{
    public DateTime GetCurrentUtcTime() => DateTime.UtcNow;
}

/// <summary>Receives the progress of a long operation: <paramref name="value"/> done out of <paramref name="maximum"/>.</summary>
public interface IProgress
{
    void Report(int value, int maximum);
}
