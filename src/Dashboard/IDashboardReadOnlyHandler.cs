using System.Threading;
using System.Threading.Tasks;

namespace Lordetro.Em2s.Application.Dashboard;

public interface IDashboardReadOnlyHandler
{
    /// <summary>
    /// Tells whether the dashboard is read-only; null leaves the decision to the other handlers.
    /// </summary>
    Task<bool?> IsReadOnlyAsync(IAquavizDashboardInfo dashboard, CancellationToken cancellationToken = default);
}
