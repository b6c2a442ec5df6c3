// Stand-in for platform types: tasks, their schedules and their registration. The registration
// context records the tasks it is given for the scheduler. Only what this project calls.
namespace FendaVia.Em2s.Execution;

/// <summary>Work the scheduler runs.</summary>
public interface ITaskWorkflow
{
    void Execute(ITaskExecutionContext context);
}

/// <summary>What a task factory gets when the scheduler asks it for a task.</summary>
public interface ITaskWorkflowCreationContext
{
    IServiceProvider ServiceProvider { get; }
}

public class TaskWorkflowCreationContext : ITaskWorkflowCreationContext
{
    public TaskWorkflowCreationContext(IServiceProvider serviceProvider)
    {
        ValidationHelper.IsNotNull(serviceProvider, nameof(serviceProvider));
        ServiceProvider = serviceProvider;
    }

    public IServiceProvider ServiceProvider { get; }
}

/// <summary>A task configured as an entity.</summary>
public abstract class TaskBase : EntityBase, ITaskWorkflow
{
    /// <summary>When the task runs; null leaves it unscheduled.</summary>
    public TaskSchedule Scheduler { get; set; }

    public abstract void Execute(ITaskExecutionContext context);
}

/// <summary>A periodic schedule.</summary>
public class TaskSchedule
{
    public TimeSpan Period { get; set; } = TimeSpan.FromHours(1);

    /// <summary>The options the scheduler runs the task with.</summary>
    public TaskScheduleOptions BuildOptions() => new(Period);
}

/// <summary>How the scheduler runs a task.</summary>
public class TaskScheduleOptions
{
    public TaskScheduleOptions(TimeSpan period)
    {
        ValidationHelper.IsGreaterThan(period, TimeSpan.Zero, nameof(period));
        Period = period;
    }

    public TimeSpan Period { get; }

    public bool AllowConcurrentExecution { get; set; } = true;

    public bool RunImmediatelyAfterStartup { get; set; }

    /// <summary>The id under which the scheduler knows the task; null lets it pick one.</summary>
    public Guid? UniqueId { get; private set; }

    public TaskScheduleOptions WithUniqueId(Guid uniqueId)
    {
        UniqueId = uniqueId;
        return this;
    }
}

/// <summary>A task handed to the scheduler.</summary>
public class TaskRegistration
{
    public TaskRegistration(LocalizableString name, Func<ITaskWorkflowCreationContext, ITaskWorkflow> factory, TaskScheduleOptions options)
    {
        Name = name;
        Factory = factory;
        Options = options;
    }

    public LocalizableString Name { get; }

    public Func<ITaskWorkflowCreationContext, ITaskWorkflow> Factory { get; }

    public TaskScheduleOptions Options { get; }

    /// <summary>Creates the task and runs it once in the given context.</summary>
    public void Run(ITaskExecutionContext context, IServiceProvider serviceProvider)
    {
        ValidationHelper.IsNotNull(context, nameof(context));
        Factory(new TaskWorkflowCreationContext(serviceProvider)).Execute(context);
    }
}

/// <summary>What the modules' task registrations get: the entities, the services, and the scheduler.</summary>
public class TaskRegistrationContext
{
    private readonly List<TaskRegistration> tasks = new();

    public TaskRegistrationContext(IEntityStore entityStore, IServiceProvider serviceProvider)
    {
        ValidationHelper.IsNotNull(entityStore, nameof(entityStore));
        ValidationHelper.IsNotNull(serviceProvider, nameof(serviceProvider));
        EntityStore = entityStore;
        ServiceProvider = serviceProvider;
    }

    public IEntityStore EntityStore { get; }

    public IServiceProvider ServiceProvider { get; }

    /// <summary>The tasks registered so far.</summary>
    public IReadOnlyList<TaskRegistration> Tasks => tasks;

    public void RegisterTask(LocalizableString name, Func<ITaskWorkflowCreationContext, ITaskWorkflow> factory, TaskScheduleOptions options)
    {
        ValidationHelper.IsNotNull(name, nameof(name));
        ValidationHelper.IsNotNull(factory, nameof(factory));
        ValidationHelper.IsNotNull(options, nameof(options));
        tasks.Add(new TaskRegistration(name, factory, options));
    }
}
