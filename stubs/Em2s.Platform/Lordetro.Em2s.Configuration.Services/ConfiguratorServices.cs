// Stand-in for platform contracts of the configurator UI that modules implement. Only what this project calls.
namespace Lordetro.Em2s.Configuration.Services
{
    /// <summary>Builds the metadata of a mass-edit table.</summary>
    public interface IMassEditTableMetadataBuilder
    {
    }

    /// <summary>Builds the metadata of an entity form.</summary>
    public interface IFormMetadataBuilder
    {
    }

    /// <summary>Builds a configuration tree.</summary>
    public interface IConfigurationTreeServiceBuilder
    {
    }
}

namespace Lordetro.Em2s.Configuration.Services.ConfigurationTree
{
    /// <summary>Builds the node that shows an entity in the configuration tree.</summary>
    public class EntityNodeBuilder
    {
    }
}
