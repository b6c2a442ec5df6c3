/*
 * An MVC action filter that blocks a controller action when the license is neither valid nor
 * exempt from checking. It answers with HTTP 402 and a fixed text body instead of running the
 * action.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.BuildingBlocks;

/// <summary>
/// Checks that the license is ok before calling the action.
/// </summary>
[ExcludeFromCodeCoverage]
public class LicenseCheckerFilter : IActionFilter
{
    private readonly ILicenseInfoProvider licenseInfoProvider;

    public LicenseCheckerFilter(ILicenseInfoProvider licenseInfoProvider)
    {
        this.licenseInfoProvider = licenseInfoProvider;
    }

    public void OnActionExecuting(ActionExecutingContext context)
    {
        // The provider answers true when the license is valid or checking is turned off; either
        // case lets the action run.
        if (!licenseInfoProvider.IsLicenseValidOrLicenseCheckDisabled())
        {
            // Setting Result in OnActionExecuting stops the action from running, and this content
            // is returned as the response.
            context.Result = new ContentResult
                             {
                                 StatusCode = 402, // Payment required: https://en.wikipedia.org/wiki/HTTP_402
                                 Content = "License Disabled: Payment Required"
                             };
        }
    }

    /// <summary>
    /// Nothing needs to happen after the action.
    /// </summary>
    public void OnActionExecuted(ActionExecutedContext context)
    {
    }
}
