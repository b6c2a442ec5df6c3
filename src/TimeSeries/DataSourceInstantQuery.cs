/*
 * A data source query for a single instant, with a helper that rounds the time to whole seconds as
 * the context requires.
 */
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.TimeSeries;

public class DataSourceInstantQuery : DataSourceQuery
{
    public DataSourceInstantQuery() {}

    public DataSourceInstantQuery(DateTime time)
    {
        Time = time;
    }

    public DateTime Time { get; set; }

    public void TruncateMilliseconds()
    {
        Time = DateTimeHelper.RoundToSeconds(Time);
    }
}
