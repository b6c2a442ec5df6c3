/*
 * Hands the runtime initialization context to the audit configuration callback; only this assembly
 * can construct it or read Context.
 */
using System.Diagnostics.CodeAnalysis;
using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.Audit;

[ExcludeFromCodeCoverage]
public class Em2sAuditFeatureOptions
{
    internal Em2sAuditFeatureOptions(RuntimeInitializationContext context)
    {
        Context = context;
    }

    internal RuntimeInitializationContext Context { get; }
}
