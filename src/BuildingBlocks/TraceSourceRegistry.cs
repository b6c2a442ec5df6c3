/*
 * Keeps one process-wide collection of TraceSource objects. They come from explicit registration
 * or from a reflection scan of an assembly's static fields. Every path ends in AddTraceSource,
 * which skips a source already present by reference, so scanning the same assembly twice adds
 * nothing new.
 */
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using MoreLinq.Extensions;
using FendaVia.Em2s;
using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.BuildingBlocks;

/// <summary>
/// Used to register all trace sources
/// </summary>
[ExcludeFromCodeCoverage]
public static class TraceSourceRegistry
{
    /// <summary>
    /// Static and shared by all callers for the life of the process; nothing is ever removed.
    /// </summary>
    private static readonly ConcurrentBag<TraceSource> TraceSourcesInternal = new ConcurrentBag<TraceSource>();

    /// <summary>
    /// Gets the list of registered traced sources
    /// </summary>
    public static IReadOnlyCollection<TraceSource> TraceSources => TraceSourcesInternal;

    public static void RegisterAllTraceSourcesFromAssembly(this Assembly assembly)
    {
        // If any type in the assembly fails to load, GetTypes throws before the loop starts, and
        // nothing from that assembly is registered.
        assembly.GetTypes().ForEach(type =>
        {
            // Reads the value of each static field of type TraceSource, public or not; fields
            // whose value is null are dropped.
            type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.GetProperty)
                .Where(a => a.FieldType == typeof(TraceSource))
                .ToDictionary(f => f.Name, f => f.GetValue(null) as TraceSource)
                .Values.Where(t => t != null)
                .ForEach(AddTraceSource);
        });
    }

    public static void RegisterAllTraceSourcesFromAssembly(this RuntimeInitializationContext context, Assembly assembly)
    {
        assembly.RegisterAllTraceSourcesFromAssembly();
    }

    public static void RegisterAllTraceSourcesFromAssemblyContainingType<T>(this RuntimeInitializationContext context)
    {
        context.RegisterAllTraceSourcesFromAssembly(typeof(T).Assembly);
    }

    public static void RegisterTraceSource(this RuntimeInitializationContext context, TraceSource traceSource)
    {
        ValidationHelper.IsNotNull(traceSource, nameof(traceSource));
        AddTraceSource(traceSource);
    }

    /// <summary>
    /// Duplicates are found by reference, so two separate TraceSource objects with the same name
    /// are both kept.
    /// </summary>
    private static void AddTraceSource(TraceSource traceSource)
    {
        if (TraceSourcesInternal.Any(t => t == traceSource))
        {
            return;
        }

        TraceSourcesInternal.Add(traceSource);
    }
}
