using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.DependencyInjection;
using Lordetro.Em2s.Application.Configurator;
using Lordetro.Em2s.Application.DataConnectors;
using Lordetro.Em2s.Application.TimeSeries;
using FendaVia.Em2s;
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.DataConnector;

using DataConnector = FendaVia.Em2s.DataConnector;

/// <summary>
/// Em2s configuration options for the acquisition.
/// </summary>
public class Em2sDataConnectorsFeatureOptions
{
    /// <summary>
    /// The constructor is internal, so these options are only created by DataConnectors() around
    /// the runtime context.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal Em2sDataConnectorsFeatureOptions(RuntimeInitializationContext context)
        => Context = context;

    internal RuntimeInitializationContext Context { get; }
}

/// <summary>
/// Provides methods to configure <see cref="Em2sFeatures"/>.
/// </summary>
[ExcludeFromCodeCoverage]
public static class Em2sFeaturesExtensions
{
    /// <summary>
    /// Configures settings for the Acquisition.
    /// </summary>
    /// <param name="features">The <see cref="Em2sFeatures"/> instance on which to perform configurations to acquisition.</param>
    /// <param name="configure">The action configuration to perform on <see cref="Em2sDataConnectorsFeatureOptions"/>.</param>
    /// <returns>The <see cref="Em2sFeatures"/>.</returns>
    public static Em2sFeatures DataConnectors(this Em2sFeatures features, Action<Em2sDataConnectorsFeatureOptions> configure)
    {
        // Each call wraps the same context in a new stateless options object, so repeated calls
        // add to one registration set.
        var options = new Em2sDataConnectorsFeatureOptions(features.Context);

        // A null configure is allowed. The features instance is returned for chaining.
        configure?.Invoke(options);
        return features;
    }

    /// <summary>
    /// Registers the task that will acquire the <see cref="DataConnector"/> of a given type.
    /// </summary>
    /// <typeparam name="TDataConnector">The type of the <see cref="DataConnector"/> for which to register a task.</typeparam>
    /// <param name="options">The options on which to operate.</param>
    public static Em2sDataConnectorsFeatureOptions RegisterDataConnector<TDataConnector>(this Em2sDataConnectorsFeatureOptions options)
        where TDataConnector : DataConnector
    {
        return options.RegisterDataConnector<TDataConnector, DataConnectorTask<TDataConnector>>(connector => new DataConnectorTask<TDataConnector>(connector));
    }

    /// <summary>
    /// Registers the task that will acquire the <see cref="DataConnector"/> of a given type.
    /// </summary>
    /// <typeparam name="TDataConnector">The type of the <see cref="DataConnector"/> for which to register a task.</typeparam>
    /// <typeparam name="TDataConnectorTask">The type of the task with which the data acquisition will be performed.</typeparam>
    /// <param name="options">The options on which to operate.</param>
    /// <param name="taskFactory">A factory method that creates an instance of the data connector task to execute, based on the connector instance.</param>
    public static Em2sDataConnectorsFeatureOptions RegisterDataConnector<TDataConnector, TDataConnectorTask>(this Em2sDataConnectorsFeatureOptions options,
            Func<TDataConnector, TDataConnectorTask> taskFactory)
        where TDataConnector : DataConnector
        where TDataConnectorTask : BaseDataConnectorTask<TDataConnector>
    {
        options.Context.Features.Configurator(option => option.RegisterObject<TDataConnector>());

        options.Context.Features.Configurator(option => option.RegisterAttachedProperty<TDataConnector, DataConnectorStartupSettings>());

        // The same settings flag as the obsolete path: when set, the types stay registered but the
        // default tasks are not scheduled.
        if (!options.Context.GetAcquisitionOptionsFromSettings().DisableDefaultConnectorTasksScheduling)
        {
            options.RegisterDataConnectorTask(taskFactory);
        }

        return options;
    }

    /// <summary>
    /// Registers the task that will acquire the <see cref="DataConnector"/> of a given type.
    /// </summary>
    /// <typeparam name="TDataConnector">The type of the <see cref="DataConnector"/> for which to register a task.</typeparam>
    /// <typeparam name="TDataConnectorTask">The type of the task with which the data acquisition will be performed.</typeparam>
    /// <param name="options">The options on which to operate.</param>
    /// <param name="taskFactory">A factory method that creates an instance of the data connector task to execute, based on the connector instance.</param>
    public static Em2sDataConnectorsFeatureOptions RegisterDataConnectorTask<TDataConnector, TDataConnectorTask>(this Em2sDataConnectorsFeatureOptions options,
            Func<TDataConnector, TDataConnectorTask> taskFactory)
        where TDataConnector : DataConnector
        where TDataConnectorTask : BaseDataConnectorTask<TDataConnector>
    {
        ValidationHelper.IsNotNull(options.Context, nameof(options.Context));
        ValidationHelper.IsNotNull(taskFactory, nameof(taskFactory));

        // Registration is deferred; the callback runs later with a task registration context.
        options.Context.RegisterTasks(taskContext =>
        {
            taskContext.TaskRegistration(taskFactory);
        });
        return options;
    }

    /// <summary>
    /// Registers the task factory on the specified type of the <see cref="DataConnector"/> to create an instance of the data connector task to execute, based on the connector instance.
    /// </summary>
    /// <typeparam name="TDataConnector">The type of the <see cref="DataConnector"/> for which to register the task factory.</typeparam>
    /// <param name="options">The options on which to operate.</param>
    public static Em2sDataConnectorsFeatureOptions RegisterTaskFactoryForDataConnector<TDataConnector>(this Em2sDataConnectorsFeatureOptions options)
        where TDataConnector : DataConnector
    {
        ValidationHelper.IsNotNull(options.Context, nameof(options.Context));

        options.Context.RegisterTasks(taskContext =>
        {
            // The factory is resolved inside the callback. GetRequiredService throws at that point
            // if no factory is registered for TDataConnector.
            var serviceProvider = taskContext.ServiceProvider.GetService<System.IServiceProvider>();
            var context = new TaskWorkflowCreationContext(serviceProvider);
            var factory = serviceProvider.GetRequiredService<IDataConnectorTaskWorkflowFactory<TDataConnector>>();
            taskContext.TaskRegistration<TDataConnector, BaseDataConnectorTask<TDataConnector>>(connector => factory.Create(connector, context));
        });
        return options;
    }

    internal static void TaskRegistration<TDataConnector, TDataConnectorTask>(this TaskRegistrationContext taskContext,
        Func<TDataConnector, TDataConnectorTask> taskFactory)
        where TDataConnector : DataConnector
        where TDataConnectorTask : BaseDataConnectorTask<TDataConnector>
    {
        // Only connectors present in the entity store when the callback runs get a task.
        foreach (var connector in taskContext.EntityStore.GetAll<TDataConnector>())
        {
            var scheduling = connector.Scheduler?.BuildOptions();

            // A connector with no scheduler, or whose scheduler builds no options, is never
            // scheduled.
            if (scheduling == null)
                continue;

            // Runs of the same connector must not overlap, and the connector id serves as the
            // task's unique id.
            scheduling.AllowConcurrentExecution = false;
            scheduling.WithUniqueId(connector.Id);

            // Without the attached startup settings, RunImmediatelyAfterStartup keeps whatever
            // value BuildOptions produced.
            if (connector.TryGetAttachedProperty<DataConnectorStartupSettings>(out var attachedConfiguration))
                scheduling.RunImmediatelyAfterStartup = attachedConfiguration.TriggerAcquisitionWhenVersionStart;

            taskContext.RegisterTask(LocalizableString.FromString(connector.Name),
                (ITaskWorkflowCreationContext _) =>
                {
                    // A new task is built on each workflow creation. The foreach variable is
                    // per-iteration, so each closure captures its own connector.
                    return taskFactory.Invoke(connector);
                }, scheduling);
        }
    }
}
