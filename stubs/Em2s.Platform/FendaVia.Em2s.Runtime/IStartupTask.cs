// Stand-in for a platform type: a task the runtime runs once when the application starts.
namespace FendaVia.Em2s.Runtime;

public interface IStartupTask
{
    Task ExecuteAsync(CancellationToken cancellationToken);
}
