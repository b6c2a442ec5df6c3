/*
 * Obsolete task-registration entry points on the runtime initialization context. They follow the
 * same steps as the scheduler extensions: check that the type derives from TaskBase, register it
 * with the configurator, then add a scheduler callback that schedules the stored entities of that
 * type.
 */
using System.Diagnostics.CodeAnalysis;
using FendaVia.Em2s;
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.Configurator;
using Lordetro.Em2s.Application.Scheduler;

namespace Lordetro.Em2s.Application.Tasks;

[ExcludeFromCodeCoverage]
public static class TaskBaseExtensions
{
    public const string UseSchedulerFeatureOptionsInsteadObsoleteMessage = "This method is now accessible through the RuntimeInitializationContext.Features.Scheduler() options.";

    [Obsolete(UseSchedulerFeatureOptionsInsteadObsoleteMessage)]
    public static void RegisterConfiguredTasks<TTaskBase>(this RuntimeInitializationContext context)
        where TTaskBase : TaskBase
    {
        RegisterConfiguredTasks(context, typeof(TTaskBase));
    }

    [Obsolete(UseSchedulerFeatureOptionsInsteadObsoleteMessage)]
    public static void RegisterConfiguredTasksFromAssemblyOwningType<T>(this RuntimeInitializationContext context)
        where T : class
    {
        // Scans the assembly of T for entity types deriving from TaskBase and registers each one.
        foreach (var taskType in typeof(T).Assembly.GetEntityTypesOfAssemblyOwningType()
                     .Where(c => typeof(TaskBase).IsAssignableFrom(c)))
        {
            RegisterConfiguredTasks(context, taskType);
        }
    }

    [Obsolete(UseSchedulerFeatureOptionsInsteadObsoleteMessage)]
    public static void RegisterConfiguredTasks(this RuntimeInitializationContext context, Type taskType)
    {
        ValidationHelper.IsTrue<ArgumentException>(typeof(TaskBase).IsAssignableFrom(taskType),
            $"{nameof(taskType)} must be assignable to TaskBase");

        context.Features.Configurator(options => options.RegisterObject(taskType));

        // Goes through Features.Scheduler, so stored tasks get the same non-concurrent, id-keyed
        // schedule as with the newer options path.
        context.Features.Scheduler(a => a.RegisterTasks(taskContext => taskContext.RegisterTasks(taskType)));
    }
}
