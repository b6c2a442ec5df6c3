using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.BuildingBlocks.Modularity;
using Lordetro.Em2s.Application.Common;
using Lordetro.Em2s.Application.Notification.Template;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Lordetro.Em2s.Application.Notification;

public static class NotificationTemplateExtensions
{
    /// <summary>
    /// Shared by every obsolete member below so each one points callers to the same notification
    /// options path.
    /// </summary>
    public const string UseNotficationOptionsInsteadObsoleteMessage = "This method is now accessible through the RuntimeInitializationContext.Features.Notification() options.";

    /// <summary>
    /// Allows to register notification template files stored in an indicated path in the filesystem.
    /// </summary>
    /// <param name="context">Runtime initialization context</param>
    /// <param name="templatesPath">Directory path where template files are stored. If the directory isn't found in server folder then it try to get from build folder.</param>
    /// <returns>The indicated context instance.</returns>
    [Obsolete(UseNotficationOptionsInsteadObsoleteMessage)]
    public static RuntimeInitializationContext RegisterNotificationTemplatePhysicalFiles(this RuntimeInitializationContext context, string templatesPath)
    {
        // Same registration as the options based method, but it returns the context for chaining
        // in older start-up code.
        return context.RegisterTemplatePhysicalFiles<INotificationTemplateFileProvider, DefaultNotificationTemplateFileProvider>(templatesPath);
    }

    /// <summary>
    /// Allows to register notification template files stored as embedded resources in an assembly.
    /// </summary>
    /// <param name="context">Runtime initialization context</param>
    /// <param name="assembly">Assembly that contains embedded resource files.</param>
    /// <param name="baseNamespace">Templates directory namespace included in the assembly, default value is the root namespace of the passed assembly.</param>
    /// <returns>The indicated context instance.</returns>
    [Obsolete(UseNotficationOptionsInsteadObsoleteMessage)]
    public static RuntimeInitializationContext RegisterNotificationTemplateEmbeddedFiles(this RuntimeInitializationContext context, Assembly assembly, string baseNamespace)
    {
        // Same embedded-file registration as the options based version, for callers that have not
        // yet moved to the options.
        return context.RegisterTemplateEmbeddedFiles<INotificationTemplateFileProvider, DefaultNotificationTemplateFileProvider>(assembly, baseNamespace);
    }

    /// <summary>
    /// Allows to register notification template files stored as embedded resources in an assembly.
    /// </summary>
    /// <typeparam name="TModule">Module context of the embedded files.</typeparam>
    /// <param name="context">Runtime initialization context</param>
    /// <param name="baseNamespace">Templates directory namespace included in the assembly, default value is the root namespace of the passed assembly.</param>
    /// <returns>The indicated context instance.</returns>
    [Obsolete(UseNotficationOptionsInsteadObsoleteMessage)]
    public static RuntimeInitializationContext RegisterNotificationTemplateEmbeddedFiles<TModule>(this RuntimeInitializationContext context, string baseNamespace) where TModule : ModuleBase
    {
        // Takes the assembly from the module type, matching the generic options based method.
        return context.RegisterTemplateEmbeddedFiles<TModule, INotificationTemplateFileProvider, DefaultNotificationTemplateFileProvider>(baseNamespace);
    }

    /// <summary>
    /// Marked obsolete along with the methods, since only they use this separate private copy of
    /// the provider type.
    /// </summary>
    [Obsolete(UseNotficationOptionsInsteadObsoleteMessage)]
    private class DefaultNotificationTemplateFileProvider : INotificationTemplateFileProvider
    {
        /// <summary>
        /// Set by the runtime context during registration and null before that.
        /// </summary>
        public IFileProvider FileProvider { get; init; } = default!;
    }
}
