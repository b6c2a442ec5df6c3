/*
 * Fluent setters shared by every IDashboardBuilder: each one writes into the dashboard behind
 * GetUnderlyingInstance and returns the same builder, so calls chain in any order and a later call
 * overwrites an earlier one for single-valued fields. Build returns that same object, not a copy,
 * so changes made through the builder afterwards still show in it.
 */
using System.Xml;
using FendaVia.Em2s;
using Lordetro.Em2s.Application.Extensions;

namespace Lordetro.Em2s.Application.Dashboard.Widgets;

public static class DashboardBuilderExtensions
{
    public static TBuilder WithName<TBuilder>(this TBuilder builder, string name)
        where TBuilder : IDashboardBuilder
    {
        builder.GetUnderlyingInstance().Name = name;
        return builder;
    }

    public static TBuilder WithHierarchyNodeId<TBuilder>(this TBuilder builder, Guid hierarchyNodeId)
        where TBuilder : IDashboardBuilder
    {
        builder.GetUnderlyingInstance().HierarchyNodeId = hierarchyNodeId;
        return builder;
    }

    public static TBuilder WithPeriodTime<TBuilder>(this TBuilder builder, TimeSpan observedPeriodDuration)
        where TBuilder : IDashboardBuilder
    {
        AquavizDashboard dashboard = builder.GetUnderlyingInstance();
        dashboard.TimeMode = DashboardTimeMode.PeriodTime;
        // XmlConvert gives an ISO 8601 duration: seven days becomes P7D and ninety minutes becomes
        // PT1H30M.
        string xmlDuration = XmlConvert.ToString(observedPeriodDuration);
        dashboard.Period = xmlDuration;
        return builder;
    }

    public static TBuilder WithApplicationTime<TBuilder>(this TBuilder builder)
        where TBuilder : IDashboardBuilder
    {
        AquavizDashboard dashboard = builder.GetUnderlyingInstance();
        dashboard.TimeMode = DashboardTimeMode.ApplicationTime;
        // Application time carries no period, so any earlier duration is cleared to an empty
        // string.
        dashboard.Period = string.Empty;
        return builder;
    }

    public static TBuilder AddPage<TBuilder>(this TBuilder builder, DashboardPage page)
        where TBuilder : IDashboardBuilder
    {
        builder.GetUnderlyingInstance().Pages.Add(page);
        return builder;
    }

    public static TBuilder WithWidgets<TBuilder>(this TBuilder builder, params Widget[] widgets)
        where TBuilder : ISinglePageDashboardBuilder
    {
        // Widgets go onto the page GetUniquePage returns, in the order given; an empty call adds
        // nothing.
        DashboardPage page = builder.GetUniquePage();
        foreach (Widget widget in widgets)
        {
            page.Widgets.Add(widget);
        }

        return builder;
    }

    public static TBuilder WithTags<TBuilder>(this TBuilder builder, params string[] tags)
        where TBuilder : IDashboardBuilder
    {
        // The params array itself is stored, so an array passed explicitly stays shared with the
        // caller.
        builder.GetUnderlyingInstance().Tags = tags;
        return builder;
    }

    public static TBuilder WithTags<TBuilder>(this TBuilder builder, IEnumerable<string> tags)
        where TBuilder : IDashboardBuilder
    {
        // This overload copies the sequence into a new list, so later changes to the source don't
        // reach the dashboard.
        builder.GetUnderlyingInstance().Tags = tags.ToList();
        return builder;
    }

    public static TBuilder WithGridOptions<TBuilder>(this TBuilder builder, GridOptionsBase gridOptions)
        where TBuilder : IDashboardBuilder
    {
        builder.GetUnderlyingInstance().GridOptions = gridOptions;
        return builder;
    }

    public static TBuilder WithId<TBuilder>(this TBuilder builder, Guid id)
        where TBuilder : IDashboardBuilder
    {
        builder.GetUnderlyingInstance().DashboardId = id;
        return builder;
    }

    public static TBuilder WithAttribute<TBuilder>(this TBuilder builder, string name, string value)
        where TBuilder : IDashboardBuilder
    {
        // With the Dictionary the dashboard starts with, a name already present throws
        // ArgumentException instead of replacing the value.
        builder.GetUnderlyingInstance().Attributes.Add(name, value);
        return builder;
    }

    public static TBuilder WithAttributes<TBuilder>(this TBuilder builder,
        IDictionary<string, string> attributes)
        where TBuilder : IDashboardBuilder
    {
        builder.GetUnderlyingInstance().Attributes.AddRange(attributes);
        return builder;
    }

    public static AquavizDashboard Build<TBuilder>(this TBuilder builder)
        where TBuilder : IDashboardBuilder
    {
        return builder.GetUnderlyingInstance();
    }
}
