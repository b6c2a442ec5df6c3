using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.BuildingBlocks.Modularity;
using Lordetro.Em2s.Application.Common;
using Lordetro.Em2s.Application.Notification.Template;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace Lordetro.Em2s.Application.Notification;

[ExcludeFromCodeCoverage]
public static class Em2sFeaturesExtensions
{
    /// <summary>
    /// Returns the same features instance rather than the options, so feature calls can keep
    /// chaining; a null configure is skipped and the options are then discarded.
    /// </summary>
    public static Em2sFeatures Notifications(this Em2sFeatures features, Action<Em2sNotificationFeatureOptions> configure)
    {
        // The options only wrap the shared runtime context, so every registration made through
        // them lands on that context directly.
        var options = new Em2sNotificationFeatureOptions(features.Context);
        configure?.Invoke(options);
        return features;
    }

    /// <summary>
    /// Allows to register notification template files stored in an indicated path in the filesystem.
    /// </summary>
    /// <param name="options">Em2s Notification feature options</param>
    /// <param name="templatesPath">Directory path where template files are stored. If the directory isn't found in server folder then it try to get from build folder.</param>
    /// <returns>The indicated options instance.</returns>
    public static Em2sNotificationFeatureOptions RegisterNotificationTemplatePhysicalFiles(this Em2sNotificationFeatureOptions options, string templatesPath)
    {
        // Binds the notification provider interface to the private default type, which only
        // carries the file provider that the runtime context assigns through its init setter.
        options.Context.RegisterTemplatePhysicalFiles<INotificationTemplateFileProvider, DefaultNotificationTemplateFileProvider>(templatesPath);
        return options;
    }

    /// <summary>
    /// Allows to register notification template files stored as embedded resources in an assembly.
    /// </summary>
    /// <param name="options">Em2s Notification feature options</param>
    /// <param name="assembly">Assembly that contains embedded resource files.</param>
    /// <param name="baseNamespace">Templates directory namespace included in the assembly, default value is the root namespace of the passed assembly.</param>
    /// <returns>The indicated options instance.</returns>
    public static Em2sNotificationFeatureOptions RegisterNotificationTemplateEmbeddedFiles(this Em2sNotificationFeatureOptions options, Assembly assembly, string baseNamespace)
    {
        // The caller's namespace decides which embedded resources are treated as templates; the
        // context does the lookup.
        options.Context.RegisterTemplateEmbeddedFiles<INotificationTemplateFileProvider, DefaultNotificationTemplateFileProvider>(assembly, baseNamespace);
        return options;
    }

    /// <summary>
    /// Allows to register notification template files stored as embedded resources in an assembly.
    /// </summary>
    /// <typeparam name="TModule">Module context of the embedded files.</typeparam>
    /// <param name="options">Em2s Notification feature options</param>
    /// <param name="baseNamespace">Templates directory namespace included in the assembly, default value is the root namespace of the passed assembly.</param>
    /// <returns>The indicated options instance.</returns>
    public static Em2sNotificationFeatureOptions RegisterNotificationTemplateEmbeddedFiles<TModule>(this Em2sNotificationFeatureOptions options, string baseNamespace) where TModule : ModuleBase
    {
        // The assembly is taken from the module type instead of being passed in, so the module
        // must live in the assembly holding the templates.
        options.Context.RegisterTemplateEmbeddedFiles<TModule, INotificationTemplateFileProvider, DefaultNotificationTemplateFileProvider>(baseNamespace);
        return options;
    }

    /// <summary>
    /// Kept private so callers cannot create or swap it; it is reachable only through the
    /// notification provider interface.
    /// </summary>
    private class DefaultNotificationTemplateFileProvider : INotificationTemplateFileProvider
    {
        /// <summary>
        /// Null until the runtime context sets it during registration, and it stays fixed after
        /// that because the setter is init-only.
        /// </summary>
        public IFileProvider FileProvider { get; init; } = default!;
    }
}
