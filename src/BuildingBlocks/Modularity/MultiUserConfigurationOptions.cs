/*
 * Options object with a single init-only flag that enables multi-user configuration; it is off by
 * default.
 */
namespace Lordetro.Em2s.Application.BuildingBlocks.Modularity;

public class MultiUserConfigurationOptions
{
	public bool Enabled { get; init; }
}
