// Stand-in for the runtime's part that runs the startup tasks the modules register, once, in order,
// when the application starts.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace FendaVia.Em2s.Runtime.Hosting;

public class StartupTaskRunner(RuntimeInitializationContext context, IServiceProvider services) : IHostedService
{
    public async Task StartAsync(CancellationToken cancellationToken)
    {
        foreach (var taskType in context.StartupTasks)
        {
            using var scope = services.CreateScope();
            var task = (IStartupTask)ActivatorUtilities.CreateInstance(scope.ServiceProvider, taskType);
            await task.ExecuteAsync(cancellationToken);
        }
    }

    public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
}
