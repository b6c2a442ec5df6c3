/*
 * Holds fixed name strings and a few fixed Guid identifiers that other code uses to refer to core
 * nodes of the configuration tree; it has no behavior of its own.
 */
using System.Diagnostics.CodeAnalysis;

namespace Lordetro.Em2s.Application.BuildingBlocks.Core;

/// <summary>
/// Reference to core tree nodes.
/// </summary>
[ExcludeFromCodeCoverage(Justification = "This class does not contain any logic")]
public static class CoreEntitiesConfigurationTreeNodes
{
    public const string Tasks = "Tasks";
    public const string System = "System";
    public const string Quantities = "Quantities";
    public const string StandardQuantities = "StandardQuantities";
    public const string CustomQuantities = "CustomQuantities";
    public const string SystemTimeZone = "SystemTimeZone";

    public const string Dimensions = "Dimensions";

    /// <summary>
    /// Unlike the other names, this value contains a space, so it does not match the spelling of
    /// its identifier.
    /// </summary>
    public const string DataPublishers = "Data publishers";

    public const string Connectors = "Connectors";
    public static readonly Guid ConnectorsId = new("feb5c59f-9332-439d-b656-7ec6227a46b1");

    public const string AssetConnectors = "AssetConnectors";
    /// <summary>
    /// Only the connectors, system and tasks entries have a Guid; SystemId is declared here next to
    /// the asset connectors name but is a separate value.
    /// </summary>
    public static readonly Guid SystemId = new("4f7de445-5202-4733-9629-d9394ce3aac4");

    public static readonly Guid TasksId = new("3124A8BD-1B3C-45F2-B2AA-24BB38A9DCD8");
}
