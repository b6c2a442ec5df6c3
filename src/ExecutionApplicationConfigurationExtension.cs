/*
 * Registers in the given context each entity type the helper finds in the assembly that defines T;
 * T only selects that assembly.
 */
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application;

public static class ExecutionApplicationConfigurationExtension
{
    public static void RegisterObjectsOfAssemblyOwningType<T>(this EntityApplicationModuleInitializationContext configuration)
    {
        ValidationHelper.IsNotNull(configuration, nameof(configuration));

        foreach (var type in typeof(T).Assembly.GetEntityTypesOfAssemblyOwningType())
        {
            configuration.RegisterObject(type);
        }
    }
}
