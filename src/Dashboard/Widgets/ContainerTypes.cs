/*
 * String identifier of the grid container widget type.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets;

public static class ContainerTypes
{
    public const string Grid = "grid-container-widget";
}
