namespace Lordetro.Em2s.Application.TimeSeries;

/// <summary>
/// The thresholds the values typed in by users are checked against; null means no threshold.
/// </summary>
public class UserInputThresholds
{
    /// <summary>
    /// Shared value for a user input series without thresholds.
    /// </summary>
    public static readonly UserInputThresholds Empty = new();

    public double? MinimumErrorValue { get; set; }

    public double? MinimumWarningValue { get; set; }

    public double? MaximumWarningValue { get; set; }

    public double? MaximumErrorValue { get; set; }
}
