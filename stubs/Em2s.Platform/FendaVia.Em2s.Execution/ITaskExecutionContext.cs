// Stand-in for a platform type: the context a running task gets. Only what this project calls.
namespace FendaVia.Em2s.Execution;

public interface ITaskExecutionContext
{
    T GetService<T>();
}
