/*
 * Read view of a dashboard's identity, hierarchy node, time settings, attributes and tags.
 */
using System;
using System.Collections.Generic;

namespace Lordetro.Em2s.Application.Dashboard;

public interface IAquavizDashboardInfo
{
    Guid DashboardId { get; }

    Guid HierarchyNodeId { get; }

    string Name { get; }

    string Description { get; }

    DashboardTimeMode TimeMode { get; }

    string Period { get; }

    /// <summary>
    /// IsReadOnly can be set only inside this assembly, and Attributes only during initialization.
    /// </summary>
    bool IsReadOnly { get; internal set; }

    IDictionary<string, string> Attributes { get; init; }

    IReadOnlyCollection<string> Tags { get; }
}
