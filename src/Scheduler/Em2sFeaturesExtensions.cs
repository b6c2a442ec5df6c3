/*
 * Extension methods that wire scheduler features into the runtime initialization context.
 * Scheduler wraps the context in Em2sSchedulerFeatureOptions and hands it to a callback, and the
 * other methods use that options object's Context to add services or task registrations. A
 * configured task type is registered in two steps on the same context: first with the
 * configurator, then through a scheduler callback that loads the stored entities of that type and
 * registers those that have a schedule.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s;
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.Hierarchies;
using FendaVia.Em2s.Runtime;
using FendaVia.Em2s.TimeSeries;
using Lordetro.Em2s.Application.Configurator;
using Lordetro.Em2s.Application.TimeSeries;

namespace Lordetro.Em2s.Application.Scheduler;

[ExcludeFromCodeCoverage]
public static class Em2sFeaturesExtensions
{
    public static Em2sFeatures Scheduler(this Em2sFeatures features, Action<Em2sSchedulerFeatureOptions> configure)
    {
        // Context is recorded in a field to be able to use it in extension methods
        var options = new Em2sSchedulerFeatureOptions(features.Context);
        // A null callback is skipped, and the features object is returned either way so calls can
        // be chained.
        configure?.Invoke(options);

        return features;
    }

    public static Em2sSchedulerFeatureOptions RegisterScheduledComputation<TComputeMethod>(
        this Em2sSchedulerFeatureOptions options)
        where TComputeMethod : ComputeMethodBase
    {
        // Registering the same compute method type twice throws InvalidOperationException here,
        // before a second ScheduledComputationRegistration singleton is added.
        CheckRegistration<TComputeMethod>(options.Context.Services);

        var registration = new ScheduledComputationRegistration(typeof(TComputeMethod));
        options.Context.Services.AddSingleton(registration);
        return options;
    }

    public static Em2sSchedulerFeatureOptions RegisterTasks(this Em2sSchedulerFeatureOptions options,
        Action<TaskRegistrationContext> registerAction)
    {
        options.Context.RegisterTasks(registerAction);
        return options;
    }

    public static Em2sSchedulerFeatureOptions RegisterConfiguredTasks<TTaskBase>(
        this Em2sSchedulerFeatureOptions options)
        where TTaskBase : TaskBase
    {
        RegisterConfiguredTasks(options, typeof(TTaskBase));
        return options;
    }

    public static Em2sSchedulerFeatureOptions RegisterConfiguredTasksFromAssemblyOwningType<T>(
        this Em2sSchedulerFeatureOptions options)
        where T : class
    {
        foreach (var taskType in typeof(T).Assembly.GetEntityTypesOfAssemblyOwningType()
                     .Where(c => typeof(TaskBase).IsAssignableFrom(c)))
        {
            RegisterConfiguredTasks(options, taskType);
        }

        return options;
    }

    public static Em2sSchedulerFeatureOptions RegisterConfiguredTasks(this Em2sSchedulerFeatureOptions options,
        Type taskType)
    {
        ValidationHelper.IsTrue<ArgumentException>(typeof(TaskBase).IsAssignableFrom(taskType),
            $"{nameof(taskType)} must be assignable to TaskBase");

        options.Context.Features.Configurator(option => option.RegisterObject(taskType));

        options.Context.Features.Scheduler(a => a.RegisterTasks(taskContext => taskContext.RegisterTasks(taskType)));

        return options;
    }

    internal static void RegisterTasks(this TaskRegistrationContext context, Type taskType)
    {
        // Entities whose Scheduler is null, or whose BuildOptions returns null, are filtered out
        // and never registered as tasks.
        var tasks =
            from taskBase in context.EntityStore.GetAll(taskType).OfType<EntityBase>(taskType).Cast<TaskBase>()
            let scheduleOptions = taskBase.Scheduler?.BuildOptions()
            where scheduleOptions != null
            select (task: taskBase, scheduleOptions);
        foreach (var (task, scheduleOptions) in tasks)
        {
            // Whatever BuildOptions produced, concurrent execution is turned off and the entity id
            // becomes the unique id of the scheduled task.
            scheduleOptions.AllowConcurrentExecution = false;
            scheduleOptions.WithUniqueId(task.Id);
            // The factory ignores its argument and returns the entity instance that was read from
            // the store when this registration ran.
            context.RegisterTask(LocalizableString.FromString(task.Name), _ => task, scheduleOptions);
        }
    }

    private static void CheckRegistration<TComputeMethod>(this IServiceCollection services)
        where TComputeMethod : ComputeMethodBase
    {
        // Descriptors registered by type or factory have a null ImplementationInstance and are
        // dropped by OfType, so only singleton instances added by RegisterScheduledComputation are
        // compared.
        var isExists = services.Select(a => a.ImplementationInstance)
            .OfType<ScheduledComputationRegistration>()
            .ToArray()
            .Any(a => a.Type == typeof(TComputeMethod));
        if (isExists)
        {
            throw new InvalidOperationException($"The type '{typeof(TComputeMethod)}' is already registered");
        }
    }
}
