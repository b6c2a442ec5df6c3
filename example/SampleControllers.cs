using Lordetro.Em2s.Application.Modularity;
using Microsoft.AspNetCore.Mvc;

namespace Example;

/// <summary>
/// An API of the sample module, described in its "sample" OpenAPI document.
/// </summary>
[ApiController]
[Route("api/sample/meters")]
[ApiExplorerSettings(GroupName = "sample")]
public class SampleController : ControllerBase
{
    [HttpGet]
    public string[] Get() => new[] { "M1", "M2" };
}

/// <summary>
/// A public API of the sample module, described in its "sample-public" OpenAPI document.
/// </summary>
[ApiController]
[PublicApiController]
[Route("api/public/sample/meters")]
[ApiExplorerSettings(GroupName = "sample-public")]
public class SamplePublicController : ControllerBase
{
    [HttpGet]
    public string[] Get() => new[] { "M1", "M2" };
}
