/*
 * Serves publication requests from an entity store. The list call returns every stored entity of
 * type T. The by-id call parses the id as a Guid and returns the entity only when it is a T.
 */
using System.Collections;

using FendaVia.Em2s;
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.ServiceModel.Publication;

namespace Lordetro.Em2s.Application.Publication;

public class PublicationEntityDataSource<T>(IEntityStore entityStore) : IDataSource, IIdentifiableDataSource
	where T : IEntityBase
{
	public Task<IEnumerable> GetDataAsync(IPublicationRequestContext context, CancellationToken cancellationToken = default) => Task.FromResult<IEnumerable>(entityStore.GetAll<T>());

	/// <summary>
	/// Guid.Parse throws FormatException when the id is not a Guid, and a stored entity of another
	/// type yields null.
	/// </summary>
	public Task<object> GetDataAsync(IPublicationRequestContext context, string id, CancellationToken cancellationToken = default) => Task.FromResult<object>(entityStore.TryGetEntity(Guid.Parse(id)) is T entity ? entity : null);
}
