/*
 * Wraps a model in a typed ActionResult, which MVC sends as a 200 OK response.
 */
using Microsoft.AspNetCore.Mvc;

namespace Lordetro.Em2s.Application.Web.API;

public static class ControllerExtensions
{
    public static ActionResult<T> OkTyped<T>(this ControllerBase controller, T model)
    {
        return new ActionResult<T>(model);
    }
}
