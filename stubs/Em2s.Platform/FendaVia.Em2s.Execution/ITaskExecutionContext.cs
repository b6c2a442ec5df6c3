// Stand-in for platform types: the contexts a running task and a running execution get.
// Only what this project calls.
using Microsoft.Extensions.DependencyInjection;

namespace FendaVia.Em2s.Execution;

/// <summary>What an execution (a task run, an acquisition, a computation) can reach.</summary>
public interface IExecutionContext
{
    T GetService<T>();
}

/// <summary>The context a running task gets.</summary>
public interface ITaskExecutionContext
{
    T GetService<T>();

    IEntityStore EntityStore { get; }

    CancellationToken CancellationToken { get; }

    IProgress Progress { get; }

    IExecutionContext ExecutionContext { get; }
}

/// <summary>An execution context reading its services from a service provider; absent services give null.</summary>
public class ServiceProviderExecutionContext : IExecutionContext
{
    private readonly IServiceProvider serviceProvider;

    public ServiceProviderExecutionContext(IServiceProvider serviceProvider)
    {
        ValidationHelper.IsNotNull(serviceProvider, nameof(serviceProvider));
        this.serviceProvider = serviceProvider;
    }

    public T GetService<T>() => serviceProvider.GetService<T>();
}

/// <summary>
/// The context the platform's scheduler gives a task it runs: services from the service provider,
/// the entity store registered there.
/// </summary>
public class TaskExecutionContext : ITaskExecutionContext
{
    private readonly IServiceProvider serviceProvider;

    public TaskExecutionContext(IServiceProvider serviceProvider, CancellationToken cancellationToken = default, IProgress progress = null)
    {
        ValidationHelper.IsNotNull(serviceProvider, nameof(serviceProvider));
        this.serviceProvider = serviceProvider;
        CancellationToken = cancellationToken;
        Progress = progress ?? new IgnoredProgress();
        ExecutionContext = new ServiceProviderExecutionContext(serviceProvider);
    }

    public IEntityStore EntityStore => serviceProvider.GetRequiredService<IEntityStore>();

    public CancellationToken CancellationToken { get; }

    public IProgress Progress { get; }

    public IExecutionContext ExecutionContext { get; }

    public T GetService<T>() => serviceProvider.GetService<T>();

    private sealed class IgnoredProgress : IProgress
    {
        public void Report(int value, int maximum)
        {
        }
    }
}

/// <summary>The context given to a module once it is loaded by the execution application.</summary>
public interface IExecutionApplicationModuleLoadedContext
{
    T GetService<T>();
}

/// <summary>The context given to a module once the execution application has started.</summary>
public interface IExecutionApplicationModuleStartedContext
{
    T GetService<T>();
}
