using System.Threading;
using System.Threading.Tasks;

namespace Lordetro.Em2s.Application.Reporting.Dynamic;

/// <summary>
///     Defines a factory responsible for creating dynamic reports data sources.
/// </summary>
public interface IDynamicReportDataSourceFactory
{
    /// <summary>
    ///     Generates a data source based on the parameters provided.
    /// </summary>
    /// <param name="parameters">The parameters used to generate the data source.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>The data source generated based on the provided parameters.</returns>
    Task<object> CreateAsync(DynamicReportGenerationParameters parameters, CancellationToken cancellationToken = default);
}
