/*
 * Hook that receives an entity and its node builder while the entity is converted to an entity
 * node.
 */
using FendaVia.Em2s;
using Lordetro.Em2s.Configuration.Services.ConfigurationTree;

namespace Lordetro.Em2s.Application.Configurator;

public interface IEntityNodeConverterBehavior
{
    void OnConvertToEntityNode(IEntityBase entity, EntityNodeBuilder entityNodeBuilder);
}
