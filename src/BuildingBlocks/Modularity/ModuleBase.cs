using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.Authorization;

namespace Lordetro.Em2s.Application.BuildingBlocks.Modularity;

/// <summary>
/// The module base class.
/// </summary>
public abstract class ModuleBase : RuntimeModuleBase
{
    /// <summary>
    /// The folder where the module DLL is located.
    /// </summary>
    protected string ModuleDirectory => Path.GetDirectoryName(GetType().Assembly.Location);

    #region FrameworkModule

    /// <summary>
    /// Invoke the configuration MVC for the Framework module.
    /// </summary>
    /// <param name="builder">The <see cref="IMvcBuilder"/> to use to setup MVC.</param>
    public void ConfigureMvc(IMvcBuilder builder) => this.OnConfigureMvc(builder);

    /// <summary>
    /// Invoke the configuration authorization for the Framework module.
    /// </summary>
    /// <param name="context">The <see cref="IAuthorizationConfigurationContext"/> to setup authorization.</param>
    public void ConfigureAuthorization(IAuthorizationConfigurationContext context) => this.OnConfigureAuthorization(context);

    /// <summary>
    /// Invoke the pre configuration of pipeline for the Framework module.
    /// </summary>
    /// <param name="applicationBuilder">The <see cref="IApplicationBuilder"/> to setup pipeline.</param>
    public void PreConfigurePipeline(
        IApplicationBuilder applicationBuilder) => this.OnPreConfigurePipeline(applicationBuilder);

    /// <summary>
    /// Invokes the module endpoints mapping .
    /// </summary>
    /// <param name="builder">A <see cref="IEndpointRouteBuilder"/> to map endpoints.</param>
    public void MapEndpoints(IEndpointRouteBuilder builder) => OnMapEndpoints(builder);
    #endregion

    /// <summary>
    /// Called by the <see cref="MapEndpoints"/> methods, this method should be used by derived classes to configure endpoints.
    /// </summary>
    /// <param name="builder"></param>
    protected virtual void OnMapEndpoints(IEndpointRouteBuilder builder)
    {
    }

    /// <summary>
    /// Override this method to be notified when the pre configuration is done.
    /// </summary>
    protected virtual void OnPreConfigurePipeline(IApplicationBuilder applicationBuilder)
    {
    }

    /// <summary>
    /// Called by the <see cref="ConfigureMvc"/> methods, this method should be used by every module that needs to set up specific MVC elements.
    /// </summary>
    protected virtual void OnConfigureMvc(IMvcBuilder builder)
    {
    }

    #region Override Methods

    /// <summary>
    /// Called by the <see cref="ConfigureAuthorization"/> methods, this method should be used by every module that needs to set up specific authorization.
    /// </summary>
    protected virtual void OnConfigureAuthorization(IAuthorizationConfigurationContext context)
    {
    }
    #endregion
}
