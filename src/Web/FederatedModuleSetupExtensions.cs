using System;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Net.Http.Headers;
using FendaVia.Em2s;
using Lordetro.Em2s.Application.Modularity.Web;

namespace Lordetro.Em2s.Application.Web
{
    /// <summary>
    /// Contains methods to be executed during the startup procedure
    /// of a WEB application.
    /// </summary>
    public static class FederatedModuleSetupExtensions
    {
        /// <summary>
        /// Published a federated module bundle to a specified route path.
        /// </summary>
        /// <remarks>
        /// Configures a custom static file handler to serve the bundle contents from a given physical directory.
        /// Internally, the used file provider invokes GetFullPath to map request paths, which can throw exceptions
        /// if the request contains invalid characters. This method mitigates that risk by using a safer file provider
        /// (via CreateSafeFileProvider) to handle such cases gracefully.
        /// </remarks>
        /// <param name="app">The application builder.</param>
        /// <param name="path">The route path where the bundle is published (e.g., "/plugins/demo").</param>
        /// <param name="physicalPath">Physical directory containing the bundle files.</param>
        /// <param name="configuration">Optional configuration delegate invoked before bundling.</param>
        public static void UseFederatedModuleBundle(
            this IApplicationBuilder app, 
            string path,
            string physicalPath,
            Action<FederatedModuleBundleBuilder>? configuration = null)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(path, nameof(path));
            ValidationHelper.IsNotNullOrWhiteSpace(physicalPath, nameof(physicalPath));
            
            var provider = WebApplicationSetupExtensions.CreateSafeFileProvider(physicalPath);
            UseFederatedModuleBundle(app, path, provider, configuration);
        }

        /// <summary>
        /// Published a federated module bundle embedded into a specified assembly.
        /// </summary>
        /// <remarks>
        /// Typically, the bundle files are generated during the build process and
        /// the generated files are embedded into the assembly.
        /// </remarks>
        /// <typeparam name="TModule">The module the assembly is belongs to</typeparam>
        public static void UseEmbeddedFederatedModuleBundle<TModule>(
            this IApplicationBuilder app, 
            string path,
            string baseNamespace,
            Action<FederatedModuleBundleBuilder>? configuration = null) =>
            UseEmbeddedFederatedModuleBundle(app, path, typeof(TModule).Assembly, baseNamespace, configuration);
        
        /// <summary>
        /// Published a federated module bundle from embeded streams into a specific assembly
        /// </summary>
        public static void UseEmbeddedFederatedModuleBundle(
            this IApplicationBuilder app, 
            string path,
            Assembly assembly,
            string baseNamespace,
            Action<FederatedModuleBundleBuilder>? configuration = null)
        {
            ValidationHelper.IsNotNullOrWhiteSpace(path, nameof(path));
            ValidationHelper.IsNotNull(assembly, nameof(assembly));
            ValidationHelper.IsNotNullOrWhiteSpace(baseNamespace, nameof(baseNamespace));
            
            var provider = new EmbeddedFileProvider(assembly, baseNamespace);
            UseFederatedModuleBundle(app, path, provider, configuration);
        }

        /// <summary>
        /// Internal method to publish the federated module bundle
        /// </summary>
        private static void UseFederatedModuleBundle(
            this IApplicationBuilder app, 
            string path,
            IFileProvider provider,
            Action<FederatedModuleBundleBuilder>? configuration)
        {
            // The route becomes a relative URI, for example "/plugins/demo/" becomes
            // "./plugins/demo/". It is set before the configuration delegate runs, so the delegate
            // can override it.
            var builder = new FederatedModuleBundleBuilder(provider)
            {
                RemoteUri = "./" + path.Trim('/') + "/"
            };

            try
            {
                // The delegate must run before Build so that its RemoteUri, RemoteEntryFile or
                // ManifestPath values apply.
                configuration?.Invoke(builder);
                
                var bundle = builder.Build();
                var publisher = app.ApplicationServices.GetRequiredService<IFederatedModulesManifestProvider>();
                publisher.Register(bundle);
            }
            catch (Exception ex)
            {
                // Any failure is rethrown with the route: a missing manifest, a validation error
                // or an unregistered manifest provider. Static files are then never mapped for the
                // route.
                throw new InvalidOperationException("An error occured while configuring the federated module bundle: " + path, ex);
            }
            
            // Static files are mapped only after the bundle has been registered.
            app.UseCustomStaticFiles(
                path, 
                provider, 
                false, 
                options =>
            {
                options.OnPrepareResponse = context =>
                {
                    // Only the remote entry is sent with no-cache, so clients revalidate it on
                    // each load, while other files keep the default caching. The match is on file
                    // name alone and ignores case. The name is read at request time, after
                    // configuration has run.
                    if (string.Equals(builder.RemoteEntryFile, context.File.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        context.Context.Response.Headers[HeaderNames.CacheControl] = "no-cache";    
                    }
                };
            });
        }
    }
}
