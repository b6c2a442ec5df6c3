using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s;
using FendaVia.Em2s.Entities;
using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.Entities;

/// <summary>
/// Configuration options used by features and extensions built on top of Em2s entity features.
/// </summary>
public class Em2sEntityFeatureOptions
{
    internal Em2sEntityFeatureOptions(RuntimeInitializationContext context)
    {
        Context = context;
    }

    internal RuntimeInitializationContext Context { get; }
}

/// <summary>
/// Provides extension methods for configuring entity features in Em2s applications.
/// </summary>
public static class Em2sFeaturesExtensions
{
    /// <summary>
    /// Configures the entity feature using the provided setup action.
    /// </summary>
    public static Em2sFeatures Entities(this Em2sFeatures features, Action<Em2sEntityFeatureOptions> configure)
    {
        // Options are created fresh for each call, so any state kept on them lasts only for the
        // duration of the configure callback.
        var options = new Em2sEntityFeatureOptions(features.Context);
        // A null callback is allowed and leaves the features unchanged.
        configure?.Invoke(options);

        return features;
    }

    /// <summary>
    /// Registers a query handler for entities.
    /// </summary>
    /// <typeparam name="TEntitiesQueryHandler">The query handler in question</typeparam>
    public static Em2sEntityFeatureOptions RegisterEntitiesQueryHandler<TEntitiesQueryHandler>(this Em2sEntityFeatureOptions options) where TEntitiesQueryHandler : EntitiesQueryHandler
    {
        return RegisterEntitiesQueryHandler(options, typeof(TEntitiesQueryHandler));
    }

    /// <summary>
    /// Registers query handlers for entities, where the handlers are contained in the assembly of <typeparamref name="T"/>.
    /// </summary>
    public static Em2sEntityFeatureOptions RegisterEntitiesQueryHandlerFromAssemblyContainingType<T>(this Em2sEntityFeatureOptions context)
    {
        var assembly = typeof(T).Assembly;

        // Only concrete types are kept; the filter checks the non-generic EntitiesQueryHandler
        // base, and each match must still pass the generic check below or registration throws.
        var assemblyTypes = assembly.GetTypes()
            .Where(a => !a.IsAbstract && typeof(EntitiesQueryHandler).IsAssignableFrom(a))
            .ToList();

        foreach (var assemblyType in assemblyTypes)
        {
            RegisterEntitiesQueryHandler(context, assemblyType);
        }

        return context;
    }

    private static Em2sEntityFeatureOptions RegisterEntitiesQueryHandler(this Em2sEntityFeatureOptions options, Type handlerType)
    {
        var baseType = handlerType;
        // Walks up the inheritance chain so handlers deriving indirectly from
        // EntitiesQueryHandler<TQuery, TEntity> are still found; the first matching generic base
        // wins.
        while (baseType != null)
        {
            if (baseType.IsGenericType)
            {
                var genericArguments = baseType.GetGenericArguments();

                if (IsEntitiesQueryHandler(genericArguments))
                {
                    var queryType = genericArguments[0];
                    var entityType = genericArguments[1];

                    // Open generic query types are registered by their definition, so one handler
                    // can serve every closed form of that query.
                    if (queryType.IsGenericType)
                        queryType = queryType.GetGenericTypeDefinition();

                    // Each call adds another registration; registering the same handler twice
                    // yields duplicate entries.
                    options.Context.Services.AddSingleton(new EntitiesQueryHandlerRegistration(queryType, entityType, handlerType));

                    return options;
                }
            }

            baseType = baseType.BaseType;
        }

        // Reached when no base type carries two generic arguments matching query and entity,
        // failing startup rather than silently skipping the handler.
        throw new InvalidOperationException($"The query handler {handlerType.Name} was not registered as it is not implementing the expected class. " +
                                            $"Query handlers must inherits from {nameof(EntitiesQueryHandler)}<TQuery, TEntity> " +
                                            $"and implement the HandleAsync method");
    }

    private static bool IsEntitiesQueryHandler(Type[] genericArguments)
    {
        if (genericArguments.Length != 2)
        {
            return false;
        }

        // Non-generic query types are accepted without checking IEntitiesQuery<>; only generic
        // ones must match it.
        if (genericArguments[0].IsGenericType
            && !ReflectionHelper.IsAssignableFromGenericType(genericArguments[0], typeof(IEntitiesQuery<>)))
        {
            return false;
        }

        return typeof(IEntityBase).IsAssignableFrom(genericArguments[1]);
    }
}
