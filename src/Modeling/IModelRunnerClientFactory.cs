using System;
using Lordetro.Em2s.Dss.Client;

namespace Lordetro.Em2s.Application.Modeling;

/// <summary>
///     Defines an interface for creating instances of <see cref="IModelRunnerClient" />.
/// </summary>
public interface IModelRunnerClientFactory
{
    /// <summary>
    ///     Creates a model runner client targeting the Dss located at the specified url.
    /// </summary>
    /// <param name="url">Url of the target model runner.</param>
    /// <param name="apiKey">Optional API key.</param>
    /// <returns></returns>
    IModelRunnerClient Create(Uri url, string? apiKey = null);
}
