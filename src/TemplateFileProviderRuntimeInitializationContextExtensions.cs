/*
 * Registers template file providers backed either by a directory on disk or by resources embedded
 * in an assembly. Each public method builds an IFileProvider for its source. The private helper
 * wraps that provider in a new instance of the concrete template provider type and adds it as a
 * singleton under the interface type parameter, which is the type consumers resolve.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using FendaVia.Em2s;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.BuildingBlocks.Modularity;
using System;
using System.IO;
using System.Reflection;

namespace Lordetro.Em2s.Application;

internal static class TemplateFileProviderRuntimeInitializationContextExtensions
{
    internal static RuntimeInitializationContext RegisterTemplatePhysicalFiles<TITemplateFileProvider, TConcreteTemplateFileProvider>(this RuntimeInitializationContext context, string templatesPath)
        where TITemplateFileProvider : class, ITemplateFileProvider
        where TConcreteTemplateFileProvider : class, TITemplateFileProvider, new()
    {
        ValidationHelper.IsNotNullOrWhiteSpace(templatesPath, nameof(templatesPath));

        // The directory is taken as it is (against the current working directory) when it exists,
        // else under the application base directory. PhysicalFileProvider throws when the
        // resulting directory does not exist.
        var physicalTemplateProvider = new PhysicalFileProvider(Directory.Exists(templatesPath)
            ? Path.GetFullPath(templatesPath)
            : Path.Combine(AppContext.BaseDirectory, templatesPath));

        RegisterTemplateFileProvider<TITemplateFileProvider, TConcreteTemplateFileProvider>(context, physicalTemplateProvider);

        return context;
    }

    internal static RuntimeInitializationContext RegisterTemplateEmbeddedFiles<TITemplateFileProvider, TConcreteTemplateFileProvider>(this RuntimeInitializationContext context, Assembly assembly, string baseNamespace)
        where TITemplateFileProvider : class, ITemplateFileProvider
        where TConcreteTemplateFileProvider : class, TITemplateFileProvider, new()
    {
        ValidationHelper.IsNotNull(assembly, nameof(assembly));
        ValidationHelper.IsNotNullOrWhiteSpace(baseNamespace, nameof(baseNamespace));

        // EmbeddedFileProvider exposes the assembly's manifest resources whose names start with
        // the base namespace as files.
        var embeddedFileTemplateProvider = new EmbeddedFileProvider(assembly, baseNamespace);
        RegisterTemplateFileProvider<TITemplateFileProvider, TConcreteTemplateFileProvider>(context, embeddedFileTemplateProvider);

        return context;
    }

    internal static RuntimeInitializationContext RegisterTemplateEmbeddedFiles<TModule, TITemplateFileProvider, TConcreteTemplateFileProvider>(this RuntimeInitializationContext context, string baseNamespace)
        where TModule : ModuleBase
        where TITemplateFileProvider : class, ITemplateFileProvider
        where TConcreteTemplateFileProvider : class, TITemplateFileProvider, new()
    {
        // Uses the assembly that declares TModule as the resource source.
        return RegisterTemplateEmbeddedFiles<TITemplateFileProvider, TConcreteTemplateFileProvider>(context, typeof(TModule).Assembly, baseNamespace);
    }

    private static void RegisterTemplateFileProvider<TITemplateFileProvider, TConcreteTemplateFileProvider>(RuntimeInitializationContext context, IFileProvider fileProvider)
        where TITemplateFileProvider : class, ITemplateFileProvider
        where TConcreteTemplateFileProvider : class, TITemplateFileProvider, new()
    {
        // The new() constraint lets the helper create the concrete provider itself and attach the
        // file provider through the initializer.
        TITemplateFileProvider templateProvider = new TConcreteTemplateFileProvider
        {
            FileProvider = fileProvider
        };

        // The variable is typed as the interface so that AddSingleton registers it under
        // TITemplateFileProvider. If the same interface is registered again, resolving a single
        // instance gives the last one.
        context.Services.AddSingleton(templateProvider);
    }
}
