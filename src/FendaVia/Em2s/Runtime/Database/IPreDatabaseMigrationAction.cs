using System.Threading;
using System.Threading.Tasks;

namespace FendaVia.Em2s.Runtime.Database;

/// <summary>
/// Hook run before a database migration starts; it receives the context of the migration about to
/// run.
/// </summary>
public interface IPreDatabaseMigrationAction
{
    /// <summary>
    /// Executes pre-migration action.
    /// </summary>
    /// <param name="context">Context of the migration that is about to be executed.</param>
    /// <param name="cancellationToken">Cancellation token in case when the action requires extended time.</param>
    /// <returns>Awaitable task.</returns>
    Task ExecuteAsync(DatabaseMigrationContext context, CancellationToken cancellationToken = default);
}
