using System.Threading;
using System.Threading.Tasks;

namespace FendaVia.Em2s.Runtime.Database;

/// <summary>
/// Hook run after a database migration has completed; it receives that migration's context.
/// </summary>
public interface IPostDatabaseMigrationAction
{
    /// <summary>
    /// Executes post-migration action.
    /// </summary>
    /// <param name="context">Context of the migration that was just executed.</param>
    /// <param name="cancellationToken">Cancellation token in case when the action requires extended time.</param>
    /// <returns>Awaitable task.</returns>
    Task ExecuteAsync(DatabaseMigrationContext context, CancellationToken cancellationToken = default);
}
