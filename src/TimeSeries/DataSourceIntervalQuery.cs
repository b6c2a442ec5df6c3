using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.TimeSeries;

/// <summary>
/// Start and end are taken as given; nothing here checks their order.
/// </summary>
public class DataSourceIntervalQuery : DataSourceQuery
{
    public DataSourceIntervalQuery() {}

    public DataSourceIntervalQuery(DateTime startTime, DateTime endTime)
    {
        EndTime = endTime;
        StartTime = startTime;
    }

    public DateTime StartTime { get; set; }
    
    public DateTime EndTime { get; set; }

    /// <summary>
    /// If False (by default), do not apply data universal simplification for the time bucket covering the interval.
    /// </summary>
    public bool EnableDataSimplification {get; set; }
    
    /// <summary>
    /// Rounds both bounds to whole seconds so they pass the whole-second check on the context time.
    /// </summary>
    public void TruncateMilliseconds()
    {
        StartTime = DateTimeHelper.RoundToSeconds(StartTime);
        EndTime = DateTimeHelper.RoundToSeconds(EndTime);
    }

    /// <summary>
    /// Null turns off filtering on the ignored flag, so ignored and kept samples are both returned.
    /// </summary>
    public void DoNotIgnoreDataSamples()
    {
        IsIgnored = null;
    }
}
