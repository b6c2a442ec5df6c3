/*
 * Registers health checks fluently through an options object that holds the runtime initialization
 * context. Each AddHealthCheck call adds a check of type T to that context's service collection,
 * then returns the same options so that further calls can chain.
 */
using System.Diagnostics.CodeAnalysis;
using FendaVia.Em2s.Runtime;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Diagnostics.HealthChecks;

namespace Lordetro.Em2s.Application.HealthCheck;

[ExcludeFromCodeCoverage]
public class Em2sHealthCheckFeatureOptions
{
    /// <summary>
    /// The constructor is internal, so only this assembly can create the options and supply their
    /// context.
    /// </summary>
    internal Em2sHealthCheckFeatureOptions(RuntimeInitializationContext context)
    {
        this.Context = context;
    }

    internal RuntimeInitializationContext Context { get; }
}

[ExcludeFromCodeCoverage]
public static class Em2sFeaturesExtensions
{
    public static Em2sHealthCheckFeatureOptions AddHealthCheck<T>(this Em2sHealthCheckFeatureOptions options, string name, HealthStatus? failureStatus = default, IEnumerable<string>? tags = default) where T : class, IHealthCheck
    {
        options.Context.Services.AddHealthChecks().AddCheck<T>(name: name, failureStatus: failureStatus, tags: tags);
        return options;
    }
}
