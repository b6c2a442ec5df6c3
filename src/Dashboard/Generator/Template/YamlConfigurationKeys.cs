// ReSharper disable once CheckNamespace
namespace Lordetro.Em2s.Hierarchy.Model.IDataModeling;

/// <summary>
/// Keys read from the repeat configuration of a dashboard template.
/// </summary>
public static class YamlConfigurationKeys
{
    /// <summary>
    /// The position of a widget group among the groups of its page; groups without it count as 0.
    /// </summary>
    public const string Order = "order";
}
