using System.Collections.ObjectModel;

namespace Lordetro.Em2s.Application.Map;

/// <summary>
/// Represents the legend of a map, containing a list of legend items.
/// </summary>
public class MapLegend
{
    /// <summary>
    /// Only this class adds items; callers see them through a read-only wrapper.
    /// </summary>
    private readonly List<MapLegendItem> internalItems = [];

    /// <summary>
    /// Initializes a new instance of the <see cref="MapLegend"/> class.
    /// </summary>
    public MapLegend()
    {
        // The wrapper is a live view of internalItems, so items added later through AddLegendItem
        // show up in Items without building a new collection.
        Items = new ReadOnlyCollection<MapLegendItem>(internalItems);
    }

    /// <summary>
    /// Gets the items of the legend.
    /// </summary>
    public IReadOnlyList<MapLegendItem> Items { get; }

    /// <summary>
    /// Adds a new legend item.
    /// </summary>
    /// <param name="label">The legend label to be displayed at the legend row item. <see cref="MapLegendItem.Label"/></param>
    /// <param name="color">The legend row column icon background color. <see cref="MapLegendItem.Color"/></param>
    /// <param name="icon">
    /// The legend row column icon material icon. <see cref="MapLegendItem.Icon"/></param>
    public void AddLegendItem(string label, string color, string icon)
    {
        // Items keep the order in which they were added, and duplicates are allowed.
        internalItems.Add(new MapLegendItem(label, color, icon));
    }
}
