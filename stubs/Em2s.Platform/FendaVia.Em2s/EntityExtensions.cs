// Stand-in for platform helpers on entities. Only what this project calls.
namespace FendaVia.Em2s;

public static class EntityExtensions
{
    /// <summary>
    /// The entity's name preceded by the names of its parents, from the top one down, joined by " > ".
    /// </summary>
    public static string GetFullName(this EntityBase entity)
    {
        ValidationHelper.IsNotNull(entity, nameof(entity));
        var names = new List<string>();
        for (var current = entity; current != null; current = current.Parent)
        {
            names.Insert(0, current.Name);
        }

        return string.Join(" > ", names);
    }

    /// <summary>The entity as a <see cref="DataConnector"/>, or null when it is not one.</summary>
    public static DataConnector TryCastToDataConnector(this EntityBase entity) => entity as DataConnector;
}
