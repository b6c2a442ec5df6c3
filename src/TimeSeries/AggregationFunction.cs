namespace Lordetro.Em2s.Application.TimeSeries;

/// <summary>
///     Lists possible data aggregation functions.
/// </summary>
public enum AggregationFunction
{
    /// <summary>
    ///     No aggregation function.
    /// </summary>
    None = 0,

    /// <summary>
    ///     Sum of all values present in the interval.
    /// </summary>
    Sum = 1,

    /// <summary>
    ///     Minimum of all values present in the interval.
    /// </summary>
    Min = 2,

    /// <summary>
    ///     Maximum of all values present in the interval.
    /// </summary>
    Max = 3,

    /// <summary>
    ///     Average value of all values present in the interval.
    /// </summary>
    Avg = 4,

    /// <summary>
    ///     Sum of all values present in the interval, assuming a constant value step.
    /// </summary>
    IncrementalSum = 5,

    /// <summary>
    ///     Weigthed mean of all values present in the interval <br />
    ///     The weight for each value is equal to the duration difference with the previous element.
    /// </summary>
    WeightedMean = 6,

    /// <summary>
    ///     The mathematical integral of the scalar value. For example, the integral of the height (in cm) of a reservoir is
    ///     the
    ///     measure of the volume of reservoir.
    /// </summary>
    Integral = 8
}
