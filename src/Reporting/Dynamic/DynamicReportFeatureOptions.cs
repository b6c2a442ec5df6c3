/*
 * Wraps the runtime initialization context so only code in this assembly can create or read it.
 */
using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.Reporting.Dynamic;

public class DynamicReportFeatureOptions
{
    internal DynamicReportFeatureOptions(RuntimeInitializationContext context)
    {
        Context = context;
    }
    
    internal RuntimeInitializationContext Context { get; }
}
