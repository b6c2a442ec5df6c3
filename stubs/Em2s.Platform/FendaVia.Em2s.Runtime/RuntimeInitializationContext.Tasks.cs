// Stand-in for a platform type: the task registrations of the modules, recorded for the host, which
// runs them against a task registration context once the services are built.
using FendaVia.Em2s.Execution;

namespace FendaVia.Em2s.Runtime;

public partial class RuntimeInitializationContext
{
    /// <summary>The modules' task registrations, in the order they were made.</summary>
    public List<Action<TaskRegistrationContext>> TaskRegistrations { get; } = new();

    public void RegisterTasks(Action<TaskRegistrationContext> registerAction)
    {
        ValidationHelper.IsNotNull(registerAction, nameof(registerAction));
        TaskRegistrations.Add(registerAction);
    }
}
