// Stand-in for platform types: queries over entities and the handlers answering them. Modules write
// the handlers. Only what this project calls.
namespace FendaVia.Em2s.Entities;

/// <summary>A query whose answer is entities of type <typeparamref name="TEntity"/>.</summary>
public interface IEntitiesQuery<TEntity>
{
}

/// <summary>Base of every entities query handler.</summary>
public abstract class EntitiesQueryHandler
{
    private protected EntitiesQueryHandler()
    {
    }
}

/// <summary>Answers the queries of type <typeparamref name="TQuery"/> with entities of type <typeparamref name="TEntity"/>.</summary>
public abstract class EntitiesQueryHandler<TQuery, TEntity> : EntitiesQueryHandler
{
    public abstract Task<IReadOnlyCollection<TEntity>> HandleAsync(TQuery query, CancellationToken cancellationToken = default);
}

/// <summary>Which handler answers which query type with which entity type.</summary>
public class EntitiesQueryHandlerRegistration
{
    public EntitiesQueryHandlerRegistration(Type queryType, Type entityType, Type handlerType)
    {
        ValidationHelper.IsNotNull(queryType, nameof(queryType));
        ValidationHelper.IsNotNull(entityType, nameof(entityType));
        ValidationHelper.IsNotNull(handlerType, nameof(handlerType));
        QueryType = queryType;
        EntityType = entityType;
        HandlerType = handlerType;
    }

    public Type QueryType { get; }

    public Type EntityType { get; }

    public Type HandlerType { get; }
}
