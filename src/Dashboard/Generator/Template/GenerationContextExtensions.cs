using Microsoft.Extensions.DependencyInjection;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template;

/// <summary>
/// Provides extension methods for the <see cref="GenerationContextBase" /> type.
/// </summary>
public static class GenerationContextExtensions
{
    /// <summary>
    /// Gets the specified service from the context's <see cref="GenerationContextBase.ServiceProvider" />.
    /// </summary>
    /// <param name="generationContext">The context.</param>
    /// <typeparam name="T">The service type</typeparam>
    /// <returns>The service.</returns>
    public static T GetService<T>(this GenerationContextBase generationContext)
    {
        // Uses the non-required lookup, so an unregistered service comes back as null instead of
        // throwing, and callers must handle that.
        return generationContext.ServiceProvider.GetService<T>();
    }
}
