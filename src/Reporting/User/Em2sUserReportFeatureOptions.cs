/*
 * Carries the runtime context that the user report registration extensions use to add services.
 */
using System.Diagnostics.CodeAnalysis;
using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.Reporting.User;

/// <summary>
/// EM2S user report feature configuration options
/// </summary>
[ExcludeFromCodeCoverage]
public class Em2sUserReportFeatureOptions
{
    /// <summary>
    /// Only this assembly can construct it, as UserReports does on each call.
    /// </summary>
    internal Em2sUserReportFeatureOptions(RuntimeInitializationContext context)
    {
        Context = context;
    }
    
    internal RuntimeInitializationContext Context { get; }
}
