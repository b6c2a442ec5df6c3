// Stand-in for a platform type: the legacy initialisation context of entity modules.
namespace FendaVia.Em2s;

public class EntityApplicationModuleInitializationContext
{
    public List<Type> RegisteredObjects { get; } = new();

    public void RegisterObject(Type objectType) => RegisteredObjects.Add(objectType);
}
