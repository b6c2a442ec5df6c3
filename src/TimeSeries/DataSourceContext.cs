/*
 * Adds a point in time and a snapshot flag to the hierarchy context that data sources use.
 */
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.TimeSeries;

public class DataSourceContext : DataSourceInHierarchyContext, IDataSourceContext
{
    public DataSourceContext(IServiceProvider serviceProvider, DateTime time, Guid? currentNode, bool isSnapshotTime, string? hierarchyName = null) 
        : base(serviceProvider, currentNode, hierarchyName)
    {
        // The time is checked to be UTC and to have no millisecond part before it is stored.
        ValidationHelper.IsUtcDateTime(time, nameof(time));
        ValidationHelper.HasNoMillisecond(time, nameof(time));
        Time = time;
        IsSnapshotTime = isSnapshotTime;
    }

    public virtual DateTime Time { get; }
    public bool IsSnapshotTime { get; }
}
