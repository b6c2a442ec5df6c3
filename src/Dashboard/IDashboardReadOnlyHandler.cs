using System.Threading;
using System.Threading.Tasks;

namespace Lordetro.Em2s.Application.Dashboard;

public interface IDashboardReadOnlyHandler
{
    /// <summary>
    /// Returns a nullable bool; null presumably leaves the decision to others.
    /// </summary>
    Task<bool?> IsReadOnlyAsync(IAquavizDashboardInfo dashboard, CancellationToken cancellationToken = default);
}
