/*
 * One axis of an XY chart: a named scalar data source with optional visual options and get-only
 * properties, given a new GUID string id on each construction.
 */
using Lordetro.Em2s.Application.TimeSeries;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.XyChart;

public class XyAxis
{
    public XyAxis(string name, ScalarDataSource dataSource, XyVisualOptions? xyVisualOptions = null)
    {
        this.Id = Guid.NewGuid().ToString();
        this.Name = name;
        this.DataSource = dataSource;
        this.VisualOptions = xyVisualOptions;
    }

    public string Id { get; }

    public string Name { get; }

    public ScalarDataSource DataSource { get; }

    public XyVisualOptions? VisualOptions { get; }
}
