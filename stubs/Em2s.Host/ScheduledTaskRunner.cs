// Stand-in for the runtime's scheduler: once the runtime version has started, runs each task registered
// in the task registration context on its period (at once first when it asks to), one run at a time
// where it allows no concurrent execution. A run's exception is logged, not fatal.
using FendaVia.Em2s.Execution;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace FendaVia.Em2s.Runtime.Hosting;

public class ScheduledTaskRunner(IServiceProvider services, ILogger<ScheduledTaskRunner> logger) : BackgroundService
{
    private readonly TaskCompletionSource versionStarted = new(TaskCreationOptions.RunContinuationsAsynchronously);

    /// <summary>Called by the host once the version-started hooks have run.</summary>
    public void Start() => versionStarted.TrySetResult();

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        try
        {
            await versionStarted.Task.WaitAsync(stoppingToken);
            var tasks = services.GetRequiredService<TaskRegistrationContext>().Tasks;
            await Task.WhenAll(tasks.Select(task => ScheduleAsync(task, stoppingToken)));
        }
        catch (OperationCanceledException) when (stoppingToken.IsCancellationRequested)
        {
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "The tasks could not be registered");
        }
    }

    private async Task ScheduleAsync(TaskRegistration task, CancellationToken stoppingToken)
    {
        using var timer = new PeriodicTimer(task.Options.Period);
        if (task.Options.RunImmediatelyAfterStartup)
        {
            await RunAsync(task, stoppingToken);
        }

        while (await timer.WaitForNextTickAsync(stoppingToken))
        {
            var run = RunAsync(task, stoppingToken);
            if (!task.Options.AllowConcurrentExecution)
            {
                await run;
            }
        }
    }

    private Task RunAsync(TaskRegistration task, CancellationToken stoppingToken) => Task.Run(() =>
    {
        try
        {
            using var scope = services.CreateScope();
            task.Run(new TaskExecutionContext(scope.ServiceProvider, stoppingToken), scope.ServiceProvider);
        }
        catch (Exception exception)
        {
            logger.LogError(exception, "The task '{Task}' failed", task.Name);
        }
    }, CancellationToken.None);
}
