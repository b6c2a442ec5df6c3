// Stand-in for a platform service: the entities of the running configuration version, and a small
// in-memory implementation holding what is put in it. Only what this project calls.
using System.Collections;

namespace FendaVia.Em2s.Execution;

/// <summary>The entities of the running configuration version.</summary>
public interface IEntityStore : IReadOnlyCollection<EntityBase>
{
    /// <summary>The entities that are instances of <typeparamref name="T"/>.</summary>
    IReadOnlyList<T> GetAll<T>() where T : IEntityBase;

    /// <summary>The entities that are instances of <paramref name="type"/>.</summary>
    IEnumerable<EntityBase> GetAll(Type type);

    /// <summary>The entity with the id, or null.</summary>
    EntityBase TryGetEntity(Guid id);
}

/// <summary>An entity store holding the entities added to it, in the order they were added.</summary>
public class InMemoryEntityStore : IEntityStore
{
    private readonly List<EntityBase> entities = new();
    private readonly object sync = new();

    public int Count
    {
        get
        {
            lock (sync)
            {
                return entities.Count;
            }
        }
    }

    /// <summary>Adds the entities; an entity whose id is already stored replaces the stored one.</summary>
    public void Add(params EntityBase[] added)
    {
        ValidationHelper.IsNotNull(added, nameof(added));
        lock (sync)
        {
            foreach (var entity in added)
            {
                ValidationHelper.IsNotNull(entity, nameof(added));
                var index = entities.FindIndex(e => e.Id == entity.Id);
                if (index >= 0)
                {
                    entities[index] = entity;
                }
                else
                {
                    entities.Add(entity);
                }
            }
        }
    }

    public bool Remove(Guid id)
    {
        lock (sync)
        {
            return entities.RemoveAll(e => e.Id == id) > 0;
        }
    }

    public IReadOnlyList<T> GetAll<T>() where T : IEntityBase => Snapshot().OfType<T>().ToList();

    public IEnumerable<EntityBase> GetAll(Type type)
    {
        ValidationHelper.IsNotNull(type, nameof(type));
        return Snapshot().Where(type.IsInstanceOfType).ToList();
    }

    public EntityBase TryGetEntity(Guid id) => Snapshot().FirstOrDefault(e => e.Id == id);

    public IEnumerator<EntityBase> GetEnumerator() => Snapshot().GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    private List<EntityBase> Snapshot()
    {
        lock (sync)
        {
            return entities.ToList();
        }
    }
}
