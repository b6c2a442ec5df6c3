/*
 * Hierarchy node kinds: plain node, entity, or scalar double time series.
 */
namespace Lordetro.Em2s.Application.Web.API.Abstractions.Hierarchy;

public enum HierarchyNodeType
{
    Node,
    Entity,
    ScalarDoubleTimeSeries
}
