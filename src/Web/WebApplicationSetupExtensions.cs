using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Net.Http.Headers;

namespace Lordetro.Em2s.Application.Web;

/// <summary>
/// Extension methods for IApplicationBuilder intended to make configuring SPA UIs easier.
/// </summary>
public static class WebApplicationSetupExtensions
{
    /// <summary>
    /// Key in app.Properties for the set of lower-cased paths registered on this builder. The root
    /// branch reads this set to stay out of other UIs' paths.
    /// </summary>
    private const string RegisteredEmbeddedUiPathsKey = "embeddedUiPaths";

    /// <summary>
    /// Register an embedded UI, matching the request against the requested path.
    /// </summary>
    /// <param name="app">An application builder.</param>
    /// <param name="path">The path to serve the directory.</param>
    /// <param name="baseNamespace">The root namespace of the embedded UI.</param>
    /// <typeparam name="TModule">A type in the module assembly.  The UI is assumed to be embedded in this assembly.</typeparam>
    public static void UseEmbeddedSpa<TModule>(this IApplicationBuilder app, string path, string baseNamespace)
    {
        UseEmbeddedSpa(app, path, typeof(TModule).Assembly, baseNamespace);
    }
    
    /// <summary>
    /// Register an embedded UI, matching the request against the requested path.
    /// </summary>
    /// <param name="app">An application builder.</param>
    /// <param name="path">The path to serve the directory.</param>
    /// <param name="assembly">The UI assembly.</param>
    /// <param name="baseNamespace">The root namespace of the embedded UI.</param>
    public static void UseEmbeddedSpa(this IApplicationBuilder app, string path, Assembly assembly, string baseNamespace)
    {
        ValidationHelper.IsNotNull(assembly, nameof(assembly));
        ValidationHelper.IsNotNullOrWhiteSpace(baseNamespace, nameof(baseNamespace));

        var embeddedFileProvider = new EmbeddedFileProvider(assembly, baseNamespace);

        UseCustomStaticFiles(app, path, embeddedFileProvider, true);
    }

    /// <summary>
    /// Register an embedded static files directory, matching the request against the requested path.
    /// </summary>
    /// <param name="app">An application builder.</param>
    /// <param name="path">The path to serve the directory.</param>
    /// <param name="baseNamespace">The root namespace of the embedded UI.</param>
    /// <typeparam name="TModule">A type in the module assembly.  The UI is assumed to be embedded in this assembly.</typeparam>
    public static void UseEmbeddedStaticFiles<TModule>(this IApplicationBuilder app, string path, string baseNamespace)
    {
        UseEmbeddedStaticFiles(app, path, typeof(TModule).Assembly, baseNamespace);
    }
    
    /// <summary>
    /// Register an embedded static files directory, matching the request against the requested path.
    /// </summary>
    /// <param name="app">An application builder.</param>
    /// <param name="path">The path to serve the directory.</param>
    /// <param name="assembly">The UI assembly.</param>
    /// <param name="baseNamespace">The root namespace of the embedded UI.</param>
    public static void UseEmbeddedStaticFiles(this IApplicationBuilder app, string path, Assembly assembly, string baseNamespace)
    {
        
        ValidationHelper.IsNotNull(assembly, nameof(assembly));
        ValidationHelper.IsNotNullOrWhiteSpace(baseNamespace, nameof(baseNamespace));
        
        var embeddedFileProvider = new EmbeddedFileProvider(assembly, baseNamespace);

        UseCustomStaticFiles(app, path, embeddedFileProvider, false);
    }

    /// <summary>
    /// Register a server-side folder for static files, matching the request against the requested path.
    /// </summary>
    /// <param name="app">An application builder.</param>
    /// <param name="path">The path to serve the directory.</param>
    /// <param name="physicalPath">The directory to serve.</param>
    public static void UsePhysicalSpa(this IApplicationBuilder app, string path, string physicalPath)
    {
        ValidationHelper.IsNotNullOrWhiteSpace(physicalPath, nameof(physicalPath));
        
        // A missing directory gives a provider that serves nothing instead of failing at startup.
        var physicalFileProvider = CreateSafeFileProvider(physicalPath);

        UseCustomStaticFiles(app, path, physicalFileProvider, true);
    }
    
    /// <summary>
    /// Register a server-side folder for static files, matching the request against the requested path.
    /// </summary>
    /// <param name="app">An application builder.</param>
    /// <param name="path">The path to serve the directory.</param>
    /// <param name="physicalPath">The directory to serve.</param>
    public static void UsePhysicalStaticFiles(this IApplicationBuilder app, string path, string physicalPath)
    {
        ValidationHelper.IsNotNullOrWhiteSpace(physicalPath, nameof(physicalPath));
        
        var physicalFileProvider = CreateSafeFileProvider(physicalPath);

        UseCustomStaticFiles(app, path, physicalFileProvider, false);
    }

    /// <summary>
    /// Sends requests under path to a static file branch. With useSpaFallback, a request that
    /// matches no file gets the default page with its base href rewritten. Registering the same
    /// path twice, ignoring case, throws.
    /// </summary>
    internal static void UseCustomStaticFiles(this IApplicationBuilder app, string path, IFileProvider provider, bool useSpaFallback, Action<StaticFileOptions> configureStaticFileOptions = null)
    {
        ValidationHelper.IsNotNull(path, nameof(path));
        // Normalize: single leading slash, no trailing slash; root maps to an empty path.
        var pathMatch = string.IsNullOrEmpty(path) || path == "/" ? string.Empty : "/" + path.Trim('/');
        // The root branch reads the registered set at request time, so it also skips paths
        // registered after it.
        RegisterPath(app, pathMatch);

        app.MapWhen(httpContext =>
        {
            //special case when no specific path defined. The embedded UI should not catch a path to another registered UI
            if (pathMatch == string.Empty)
                return !RequestMatchRegisteredPath(app, httpContext.Request);
            
            // Matches whole segments and ignores case: "/app" matches "/app" and "/app/x" but not
            // "/apples".
            return httpContext.Request.Path.StartsWithSegments(pathMatch);
                
        }, builder =>
        {
            var options = new StaticFileOptions()
            {
                FileProvider = provider,
                RequestPath = pathMatch,
            };
            // The caller's options are applied after the defaults, so they can replace the
            // provider or the request path.
            configureStaticFileOptions?.Invoke(options);
            builder.UseStaticFiles(options);

            // A request in a MapWhen branch never goes back to the main pipeline, so without the
            // fallback a missing file ends as 404.
            if (!useSpaFallback)
                return;

            // This must come after UseStaticFiles so real assets are served before the
            // default-page fallback.
            builder.UseSpa(spaBuilder =>
            {
                // IHttpContextAccessor must be registered, or this throws while the pipeline is
                // built.
                var httpContextAccessor = app.ApplicationServices.GetRequiredService<IHttpContextAccessor>();
                spaBuilder.Options.DefaultPageStaticFileOptions = new StaticFileOptions()
                {
                    FileProvider = new RewrittenDefaultPageFileProvider(provider, httpContextAccessor, spaBuilder.Options.DefaultPage, pathMatch),
                    OnPrepareResponse = (context) =>
                    {
                        // no-cache makes browsers revalidate the default page, so the rewritten
                        // base href and asset references stay current.
                        context.Context.Response.Headers[HeaderNames.CacheControl] = "no-cache";
                    },
                };
            });
        });
    }
    
    
    /// <summary>
    /// Create a safe file provider that does not allow to access file outside of the specified directory.
    /// </summary>
    /// <param name="path">The file provider root directory</param>
    /// <returns>A file provider handling safe relative path</returns>
    internal static IFileProvider CreateSafeFileProvider(string path)
    {
        // A relative path is resolved against the current working directory.
        var fullPath = Path.GetFullPath(path);

        if (!Directory.Exists(fullPath))
            return new NullFileProvider();
        
        return new PhysicalFileProvider(fullPath);
    }
    
    private static void RegisterPath(this IApplicationBuilder app, string path)
    {
        // The set is created on first use, or when the key holds a value of another type.
        if (!app.Properties.TryGetValue(RegisteredEmbeddedUiPathsKey, out var registrations) || registrations is not HashSet<string> registeredPaths)
        {
            registeredPaths = [];
            app.Properties[RegisteredEmbeddedUiPathsKey] = registeredPaths;
        }
        // Lower-casing makes paths that differ only in case duplicates. Root registers as "", so
        // only one root UI is allowed.
        var lowerPath = path.ToLowerInvariant();
        if (registeredPaths.Contains(lowerPath))
            throw new InvalidOperationException($"The path '{lowerPath}' is already registered for an embedded UI");

        registeredPaths.Add(lowerPath);
    }

    private static bool RequestMatchRegisteredPath(this IApplicationBuilder app, HttpRequest request)
    {
        if (!app.Properties.TryGetValue(RegisteredEmbeddedUiPathsKey, out var registrations) || registrations is not HashSet<string> registeredPaths)
            return false;

        // The root entry is skipped because every request would match it, and the root UI would
        // then never serve anything.
        return registeredPaths.Any(p => p != string.Empty && request.Path.StartsWithSegments(p));
    }
}
