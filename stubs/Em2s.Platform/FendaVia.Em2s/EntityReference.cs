// Stand-in for platform types: a reference from an entity to another one, either embedded in the
// owner (stored with it) or pointing at an entity stored elsewhere. Only what this project calls.
namespace FendaVia.Em2s;

public interface IEntityReference
{
    /// <summary>The referenced entity, when it is loaded.</summary>
    object Instance { get; }

    /// <summary>The id of the referenced entity, when one is set.</summary>
    Guid? Id { get; }
}

public class EntityReference<TEntity> : IEntityReference
    where TEntity : EntityBase
{
    private Guid? id;

    public TEntity Instance { get; set; }

    /// <summary>True when the referenced entity is owned by the entity holding the reference.</summary>
    public bool IsEmbedded { get; set; }

    /// <summary>The loaded instance's id, else the id given.</summary>
    public Guid? Id
    {
        get => Instance?.Id ?? id;
        set => id = value;
    }

    object IEntityReference.Instance => Instance;
}
