// Stand-in for a platform type: the infrastructure and observability registrations, recorded for the host.
using OpenTelemetry.Metrics;
using OpenTelemetry.Trace;

namespace FendaVia.Em2s.Runtime;

public partial class RuntimeInitializationContext
{
    /// <summary>The startup task types, in the order they were registered.</summary>
    public List<Type> StartupTasks { get; } = new();

    /// <summary>The set-ups the modules give for the metrics provider.</summary>
    public List<Action<MeterProviderBuilder>> MetricsConfigurations { get; } = new();

    /// <summary>The set-ups the modules give for the traces provider.</summary>
    public List<Action<TracerProviderBuilder>> TracesConfigurations { get; } = new();

    public void RegisterStartupTask<TStartupTask>() where TStartupTask : class, IStartupTask =>
        StartupTasks.Add(typeof(TStartupTask));

    public void RegisterMetrics(Action<MeterProviderBuilder> configure)
    {
        ValidationHelper.IsNotNull(configure, nameof(configure));
        MetricsConfigurations.Add(configure);
    }

    public void RegisterTraces(Action<TracerProviderBuilder> configure)
    {
        ValidationHelper.IsNotNull(configure, nameof(configure));
        TracesConfigurations.Add(configure);
    }
}
