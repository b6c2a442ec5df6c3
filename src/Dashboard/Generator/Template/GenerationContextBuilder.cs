using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template;

/// <summary>
/// Builds one generation context in place. Each builder owns exactly one instance, so calling Build
/// twice returns the same object, and later With calls change contexts already handed out.
/// </summary>
public class GenerationContextBuilder<T> where T : GenerationContextBase, new()
{
    public GenerationContextBuilder()
    {
        GenerationContext = new T();
    }

    private T GenerationContext { get; }

    /// <summary>
    /// Configures the generation context with the provided entity instance.
    /// </summary>
    /// <param name="entity">The entity instance.</param>
    /// <returns>The modified instance of the <see cref="GenerationContextBuilder{T}"/> class.</returns>
    public GenerationContextBuilder<T> WithEntityInstance(EntityBase entity)
    {
        GenerationContext.Entity = entity;
        return this;
    }

    /// <summary>
    /// Configures the generation context with the provided attributes.
    /// </summary>
    /// <param name="attributes">The attributes.</param>
    /// <returns>The modified instance of the <see cref="GenerationContextBuilder{T}"/> class.</returns>
    public GenerationContextBuilder<T> WithAttributes(IReadOnlyDictionary<string, string> attributes)
    {
        GenerationContext.Attributes = attributes;
        return this;
    }

    /// <summary>
    /// Configures the generation context with the provided service provider.
    /// </summary>
    /// <param name="serviceProvider">The service provider.</param>
    /// <returns>The modified instance of the <see cref="GenerationContextBuilder{T}"/> class.</returns>
    public GenerationContextBuilder<T> WithServiceProvider(IServiceProvider serviceProvider)
    {
        GenerationContext.ServiceProvider = serviceProvider;
        return this;
    }

    /// <summary>
    /// Builds the generation context.
    /// </summary>
    /// <returns>A built generation context.</returns>
    public T Build()
    {
        // Only the service provider is checked, because the resolvers and services are pulled from
        // it. Entity and attributes may still be null after Build.
        if (GenerationContext.ServiceProvider == null)
        {
            throw new DashboardBuilderException($"no service provider.");
        }

        return GenerationContext;
    }
}
