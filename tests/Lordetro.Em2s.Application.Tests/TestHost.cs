using FendaVia.Em2s.Runtime.Hosting;
using Lordetro.Em2s.Application.BuildingBlocks.Modularity;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace Lordetro.Em2s.Application.Tests;

/// <summary>
/// Starts modules through the stand-in host, on a test server.
/// </summary>
internal static class TestHost
{
    public static Task<WebApplication> StartAsync(params ModuleDefinition[] modules) => StartAsync(null, modules);

    public static async Task<WebApplication> StartAsync(Dictionary<string, string> settings, params ModuleDefinition[] modules)
    {
        var app = Build(settings, modules);
        await app.StartAsync();
        return app;
    }

    /// <summary>Builds the application without starting it, so that entities can be stored before the version starts.</summary>
    public static WebApplication Build(Dictionary<string, string> settings, params ModuleDefinition[] modules)
    {
        var builder = WebApplication.CreateBuilder();
        builder.WebHost.UseTestServer();
        builder.Logging.ClearProviders();
        builder.Configuration.AddInMemoryCollection(settings ?? new Dictionary<string, string>());
        return Em2sHost.Build(builder, modules);
    }

    /// <summary>Waits up to five seconds for a condition that background work makes true.</summary>
    public static async Task<bool> EventuallyAsync(Func<bool> condition)
    {
        for (var i = 0; i < 100 && !condition(); i++)
        {
            await Task.Delay(50);
        }

        return condition();
    }
}

/// <summary>
/// A logger that keeps what is logged and the scopes begun.
/// </summary>
internal sealed class RecordingLogger : ILogger
{
    public List<(LogLevel Level, string Message)> Entries { get; } = new();

    public List<object> Scopes { get; } = new();

    public IDisposable BeginScope<TState>(TState state) where TState : notnull
    {
        Scopes.Add(state);
        return new Scope(() => Scopes.Remove(state));
    }

    public bool IsEnabled(LogLevel logLevel) => true;

    public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter) =>
        Entries.Add((logLevel, formatter(state, exception)));

    private sealed class Scope(Action dispose) : IDisposable
    {
        public void Dispose() => dispose();
    }
}

internal sealed class RecordingLoggerProvider(RecordingLogger logger) : ILoggerProvider
{
    public ILogger CreateLogger(string categoryName) => logger;

    public void Dispose()
    {
    }
}
