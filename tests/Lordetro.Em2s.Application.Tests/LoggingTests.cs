/*
 * Tests for logging helpers, run against RecordingLogger, which keeps entries and open scopes.
 * Timed operations open a scope whose dictionary holds the operation id and added attributes, log
 * a begin and a completion entry, and remove the scope on dispose. A completion past its limit is
 * logged at Warning. The last test checks that trace source registration ignores a repeated source
 * and can discover sources declared as static fields in an assembly.
 */
using System.Diagnostics;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.BuildingBlocks;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Xunit;

namespace Lordetro.Em2s.Application.Tests;

public class LoggingTests
{
    /// <summary>
    /// Found by scanning the assembly for trace source fields, not by an explicit registration.
    /// </summary>
    internal static readonly TraceSource AssemblyTraceSource = new("Lordetro.Tests.Assembly");

    [Fact]
    public void M5_timed_operation_logs_begin_and_completion_under_its_scope()
    {
        var logger = new RecordingLogger();

        using (logger.CreatedTimedOperation("import", "op-1").WithAttribute("File", "a.csv").Begin())
        {
            var scope = Assert.IsType<Dictionary<string, object>>(Assert.Single(logger.Scopes));
            Assert.Equal("op-1", scope["Operation"]);
            Assert.Equal("a.csv", scope["File"]);
        }

        // Disposing the operation removes its scope, so none stays open afterwards.
        Assert.Empty(logger.Scopes);
        Assert.Equal("Beginning operation op-1 (import)", logger.Entries[0].Message);
        Assert.StartsWith("Completed operation op-1 (import) in ", logger.Entries[1].Message);
    }

    [Fact]
    public void M5_timed_operation_past_its_limit_logs_at_the_exceeded_level()
    {
        var logger = new RecordingLogger();

        // A zero limit means any measurable duration exceeds it, and the short sleep makes sure
        // some time passes.
        using (logger.BeginTimedOperation("slow", warnIfExceeds: TimeSpan.Zero))
        {
            Thread.Sleep(5);
        }

        // Entries[0] is the begin entry, so the completion entry with the exceeded level is at
        // index 1.
        Assert.Equal(LogLevel.Warning, logger.Entries[1].Level);
        Assert.Contains("exceeded the limit", logger.Entries[1].Message);
    }

    [Fact]
    public void M5_scoped_logging_and_trace_sources_are_registered()
    {
        var logger = new RecordingLogger();
        using (logger.CreateLoggingScope().WithAttribute("Tenant", 7).Begin())
        {
            Assert.Equal(7, ((Dictionary<string, object>)logger.Scopes[0])["Tenant"]);
        }

        var context = new RuntimeInitializationContext(new ServiceCollection(), new ConfigurationBuilder().Build());
        var single = new TraceSource("Lordetro.Tests.Single");
        context.RegisterTraceSource(single);
        // Registering the same source twice must still leave only one registry entry.
        context.RegisterTraceSource(single);
        context.RegisterAllTraceSourcesFromAssemblyContainingType<LoggingTests>();

        Assert.Single(TraceSourceRegistry.TraceSources, t => t == single);
        Assert.Contains(AssemblyTraceSource, TraceSourceRegistry.TraceSources);
    }
}
