/*
 * Options object passed to scheduler configuration callbacks; it only carries the runtime
 * initialization context that the scheduler extension methods register against.
 */
using System.Diagnostics.CodeAnalysis;
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.Configurator;

namespace Lordetro.Em2s.Application.Scheduler;

public class Em2sSchedulerFeatureOptions
{
    [ExcludeFromCodeCoverage]
    internal Em2sSchedulerFeatureOptions(RuntimeInitializationContext context)
    {
        Context = context;
    }

    internal RuntimeInitializationContext Context { get; }
}
