namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu;

/// <summary>
/// Settings for time navigation.
/// </summary>
public class MenuItemTimeNavigationSettings
{
    /// <summary>
    /// Internal so that callers outside the assembly have to go through Create and the builder.
    /// </summary>
    internal MenuItemTimeNavigationSettings()
    {
    }

    /// <summary>
    /// The time navigation mode.
    /// </summary>
    public MenuItemTimeNavigationMode Mode { get; internal set; }

    /// <summary>
    /// The small increment in seconds for the time navigation mode <see cref="MenuItemTimeNavigationMode.IncrementButtons"/>.
    /// </summary>
    public int? SmallIncrementSeconds { get; internal set; }

    /// <summary>
    /// The large increment in seconds for the time navigation mode <see cref="MenuItemTimeNavigationMode.IncrementButtons"/>.
    /// </summary>
    public int? LargeIncrementSeconds { get; internal set; }

    /// <summary>
    /// The time range period unit for the time navigation mode <see cref="MenuItemTimeNavigationMode.TimeRangeSelector"/>.
    /// </summary>
    public TimeRangePeriodType? TimeRangeStepPeriodUnit { get; internal set; }

    /// <summary>
    /// The time range step number for the time navigation mode <see cref="MenuItemTimeNavigationMode.TimeRangeSelector"/>.
    /// </summary>
    public int? TimeRangeStepNumber { get; internal set; }

    /// <summary>
    /// Creates a <see cref="MenuItemTimeNavigationSettingsBuilder"/> to construct a <see cref="MenuItemTimeNavigationSettings"/>.
    /// </summary>
    /// <param name="mode">The time navigation mode.</param>
    public static MenuItemTimeNavigationSettingsBuilder Create(MenuItemTimeNavigationMode mode)
        => new(mode);
}

/// <summary>
/// Builder to construct <see cref="MenuItemTimeNavigationSettings"/>.
/// </summary>
public class MenuItemTimeNavigationSettingsBuilder
{
    private readonly MenuItemTimeNavigationMode mode;
    private int? smallIncrementSeconds;
    private int? largeIncrementSeconds;
    private TimeRangePeriodType? timeRangeStepPeriodUnit;
    private int? timeRangeStepNumber;

    /// <summary>
    /// Initializes a new instance of the <see cref="MenuItemTimeNavigationSettingsBuilder"/> class.
    /// </summary>
    /// <param name="mode">The time navigation mode.</param>
    public MenuItemTimeNavigationSettingsBuilder(MenuItemTimeNavigationMode mode)
    {
        this.mode = mode;
    }

    /// <summary>
    /// Implicitly converts the <see cref="MenuItemTimeNavigationSettingsBuilder"/> to a <see cref="MenuItemTimeNavigationSettings"/>.
    /// </summary>
    /// <param name="builder"><see cref="MenuItemTimeNavigationSettingsBuilder"/>.</param>
    public static implicit operator MenuItemTimeNavigationSettings(MenuItemTimeNavigationSettingsBuilder builder)
        => builder.Build();

    /// <summary>
    /// The small increment for the time navigation mode <see cref="MenuItemTimeNavigationMode.IncrementButtons"/>.
    /// </summary>
    public MenuItemTimeNavigationSettingsBuilder WithSmallIncrement(TimeSpan smallIncrement)
    {
        // The cast drops fractions of a second, so 1.9 s becomes 1, and a span above int.MaxValue
        // seconds doesn't fit.
        smallIncrementSeconds = (int)smallIncrement.TotalSeconds;
        return this;
    }

    /// <summary>
    /// The large increment for the time navigation mode <see cref="MenuItemTimeNavigationMode.IncrementButtons"/>.
    /// </summary>
    public MenuItemTimeNavigationSettingsBuilder WithLargeIncrement(TimeSpan largeIncrement)
    {
        // Truncated in the same way as the small increment, so 90.5 s becomes 90.
        largeIncrementSeconds = (int)largeIncrement.TotalSeconds;
        return this;
    }

    /// <summary>
    /// The time range step for the time navigation mode <see cref="MenuItemTimeNavigationMode.TimeRangeSelector"/>.
    /// </summary>
    /// <param name="step">The step.</param>
    public MenuItemTimeNavigationSettingsBuilder WithTimeRangeSelectorStep(TimeRangePeriodType step)
    {
        // A single step is the same as a step number of 1, so Month means one month per step.
        return WithTimeRangeSelectorStep(step, 1);
    }
    
    /// <summary>
    /// The time range step for the time navigation mode <see cref="MenuItemTimeNavigationMode.TimeRangeSelector"/>.
    /// </summary>
    /// <param name="step">The step (year, month, ...).</param>
    /// <param name="stepNumber">The step number (2x week, ...).</param>
    public MenuItemTimeNavigationSettingsBuilder WithTimeRangeSelectorStep(TimeRangePeriodType step, int stepNumber)
    {
        // The unit and the number are always set together. stepNumber isn't range-checked, so zero
        // or a negative value is kept as given.
        timeRangeStepPeriodUnit = step;
        timeRangeStepNumber = stepNumber;
        return this;
    }

    /// <summary>
    /// Builds the <see cref="MenuItemTimeNavigationSettings"/>.
    /// </summary>
    public MenuItemTimeNavigationSettings Build()
    {
        // Values that were never set stay null, so settings that don't apply to the mode come out
        // as null.
        return new MenuItemTimeNavigationSettings
        {
            Mode = mode,
            SmallIncrementSeconds = smallIncrementSeconds,
            LargeIncrementSeconds = largeIncrementSeconds,
            TimeRangeStepPeriodUnit = timeRangeStepPeriodUnit,
            TimeRangeStepNumber = timeRangeStepNumber
        };
    }
}
