/*
 * Holds the descriptive data of a dashboard. The id comes from the constructor and is random when
 * none is given. Tags and attributes start empty rather than null, so they can be read or added to
 * at once.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets;

public class AquavizDashboardInfo : IAquavizDashboardInfo
{
    public AquavizDashboardInfo()
        : this(Guid.NewGuid())
    {
    }

    public IReadOnlyCollection<string> Tags { get; set; } = Array.Empty<string>();

    public AquavizDashboardInfo(Guid id)
    {
        DashboardId = id;
        Attributes = new Dictionary<string, string>();
    }

    public Guid DashboardId { get; set; }

    public Guid HierarchyNodeId { get; set; }

    public string? Name { get; set; }

    public string? Description { get; set; }

    public DashboardTimeMode TimeMode { get; set; }

    public string? Period { get; set; }

    public bool IsReadOnly { get; set; }

    public IDictionary<string, string> Attributes { get; init; }
}
