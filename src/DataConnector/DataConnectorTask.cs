using System.Diagnostics.CodeAnalysis;
using FendaVia.Em2s;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.Configurator;
using Lordetro.Em2s.Application.DataConnectors;
using Lordetro.Em2s.Application.Scheduler;
using Lordetro.Em2s.Application.TimeSeries;

namespace Lordetro.Em2s.Application.DataConnector;

using DataConnector = FendaVia.Em2s.DataConnector;

/// <summary>
/// Provides a default <see cref="BaseDataConnectorTask{T}"/> implementation, without any configuration options.
/// </summary>
/// <typeparam name="T">The type of the <see cref="DataConnector"/>.</typeparam>
public class DataConnectorTask<T> : BaseDataConnectorTask<T>
    where T : DataConnector
{
    /// <summary>
    /// Creates a new instance of the <see cref="DataConnectorTask{T}"/> class.
    /// </summary>
    /// <param name="connector">The connector instance to acquire.</param>
    public DataConnectorTask(T connector)
        : base(connector)
    {
    }
}

/// <summary>
/// Provides extensions methods to smoothen the configuration of the data connector acquisition tasks.
/// </summary>
/// <remarks>Excluded from code coverage, as these methods are artificial extension methods to existing code</remarks>
[ExcludeFromCodeCoverage]
public static class DataConnectorTaskExtensions
{
    /// <summary>
    /// One message shared by every Obsolete attribute below.
    /// </summary>
    public const string UseAcquisitionFeatureOptionsInsteadObsoleteMessage = "This method is now accessible through the RuntimeInitializationContext.Features.Acquisition() options.";

    /// <summary>
    /// Registers the task that will acquire the <see cref="DataConnector"/> of a given type.
    /// </summary>
    /// <typeparam name="TDataConnector">The type of the <see cref="DataConnector"/> for which to register a task.</typeparam>
    /// <param name="context">The context in which to register this acquisition task.</param>
    [Obsolete(UseAcquisitionFeatureOptionsInsteadObsoleteMessage)]
    public static void RegisterDataConnector<TDataConnector>(this RuntimeInitializationContext context)
        where TDataConnector : DataConnector
    {
        // The default factory wraps each connector in a DataConnectorTask with no extra options.
        context.RegisterDataConnector<TDataConnector, DataConnectorTask<TDataConnector>>(connector => new DataConnectorTask<TDataConnector>(connector));
    }

    /// <summary>
    /// Registers the task that will acquire the <see cref="DataConnector"/> of a given type.
    /// </summary>
    /// <typeparam name="TDataConnector">The type of the <see cref="DataConnector"/> for which to register a task.</typeparam>
    /// <typeparam name="TDataConnectorTask">The type of the task with which the data acquisition will be performed.</typeparam>
    /// <param name="context">The context in which to register this acquisition task.</param>
    /// <param name="taskFactory">A factory method that creates an instance of the data connector task to execute, based on the connector instance.</param>
    [Obsolete(UseAcquisitionFeatureOptionsInsteadObsoleteMessage)]
    public static void RegisterDataConnector<TDataConnector, TDataConnectorTask>(this RuntimeInitializationContext context,
        Func<TDataConnector, TDataConnectorTask> taskFactory)
        where TDataConnector : DataConnector
        where TDataConnectorTask : BaseDataConnectorTask<TDataConnector>
    {
        // The connector type and its startup settings are registered with the configurator even
        // when scheduling is disabled, so configurations can still hold these connectors.
        context.Features.Configurator(options => options.RegisterObject<TDataConnector>());

        context.Features.Configurator(options => options.RegisterAttachedProperty<TDataConnector, DataConnectorStartupSettings>());

        var acquisitionOptions = context.GetAcquisitionOptionsFromSettings();
        // With DisableDefaultConnectorTasksScheduling set, only the types are registered and no
        // acquisition tasks are scheduled.
        if (!acquisitionOptions.DisableDefaultConnectorTasksScheduling)
        {
            // This routes through the same feature-options path as the non-obsolete API.
            context.Features.DataConnectors(s => s.RegisterDataConnectorTask(taskFactory));
        }
    }

    /// <summary>
    /// Registers the task that will acquire the <see cref="DataConnector"/> of a given type.
    /// </summary>
    /// <typeparam name="TDataConnector">The type of the <see cref="DataConnector"/> for which to register a task.</typeparam>
    /// <typeparam name="TDataConnectorTask">The type of the task with which the data acquisition will be performed.</typeparam>
    /// <param name="context">The context in which to register this acquisition task.</param>
    /// <param name="taskFactory">A factory method that creates an instance of the data connector task to execute, based on the connector instance.</param>
    [Obsolete(UseAcquisitionFeatureOptionsInsteadObsoleteMessage)]
    public static void RegisterDataConnectorTask<TDataConnector, TDataConnectorTask>(this RuntimeInitializationContext context,
        Func<TDataConnector, TDataConnectorTask> taskFactory)
        where TDataConnector : DataConnector
        where TDataConnectorTask : BaseDataConnectorTask<TDataConnector>
    {
        // Arguments are checked here, before the callback is deferred to the scheduler, so a null
        // value fails at registration time and not when tasks are built.
        ValidationHelper.IsNotNull(context, nameof(context));
        ValidationHelper.IsNotNull(taskFactory, nameof(taskFactory));

        context.Features.Scheduler(options => options.RegisterTasks(taskContext =>
        {
            taskContext.TaskRegistration(taskFactory);
        }));
    }
}
