/*
 * Adds NSwag OpenAPI documents, each restricted to one API group and versioned from a module's
 * assembly. Every call registers a separate document whose name and group name are both the scope
 * name. LocalizableString is described as a plain string schema, and a schema processor removes
 * getter-only properties whose getter is private or static. The caller's configure action runs
 * last, so it can override any of these defaults.
 */
using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.BuildingBlocks.Modularity;
using NJsonSchema;
using NJsonSchema.Generation;
using NJsonSchema.Generation.TypeMappers;
using NSwag.Generation.AspNetCore;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace Lordetro.Em2s.Application;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public static class RuntimeInitializationContextExtensions
{
    public const string UseOpenApiFeatureOptionsInsteadObsoleteMessage = 
        "This method is now accessible through the RuntimeInitializationContext.Features.Infrasructure(options => oprions.ConfigureOpenApi()) options.";

    [Obsolete(UseOpenApiFeatureOptionsInsteadObsoleteMessage)]
    public static RuntimeInitializationContext AddScopedOpenApiDocument<TModule>(this RuntimeInitializationContext context, string apiScopeName, string title)
        where TModule : ModuleBase
    {
        // Passes a configure action that does nothing, keeping only the defaults set by the full
        // overload.
        return context.AddScopedOpenApiDocument<TModule>(apiScopeName, title, _ => { });
    }
    [Obsolete(UseOpenApiFeatureOptionsInsteadObsoleteMessage)]
    public static RuntimeInitializationContext AddScopedOpenApiDocument<TModule>(this RuntimeInitializationContext context, string apiScopeName, string title, Action<AspNetCoreOpenApiDocumentGeneratorSettings> configure)
        where TModule : ModuleBase
    {
        context.Services.AddOpenApiDocument(settings =>
        {
            settings.DocumentName = apiScopeName;
            // Only actions whose API group name equals the scope name are included in this
            // document.
            settings.ApiGroupNames = new string[] { apiScopeName };
            settings.Title = title;
            // The version is the ProductVersion from the file version resource of the assembly
            // file that declares TModule.
            settings.Version = FileVersionInfo.GetVersionInfo(typeof(TModule).Assembly.Location).ProductVersion;
            settings.SchemaSettings.TypeMappers.Add(new PrimitiveTypeMapper(typeof(LocalizableString), schema =>
            {
                schema.Type = JsonObjectType.String;
            }));
            settings.SchemaSettings.SchemaProcessors.Add(new PrivateReadOnlyPropertyFixSchemaProcessor());
            configure(settings);
        });
        
        return context;
    }

    [Obsolete(UseOpenApiFeatureOptionsInsteadObsoleteMessage)]
    private class PrivateReadOnlyPropertyFixSchemaProcessor : ISchemaProcessor
    {
        public void Process(SchemaProcessorContext context)
        {
            foreach (var property in context.ContextualType.Properties)
            {
                var propertyInfo = property.PropertyInfo;
                // Only properties without a setter qualify. A public instance getter-only property
                // stays, while one with a private or static getter is removed.
                if (propertyInfo.SetMethod == null && (propertyInfo.GetMethod?.IsPrivate == true || propertyInfo.GetMethod?.IsStatic == true))
                {
                    // The name is resolved through the same reflection service the generator uses,
                    // so it matches the key the schema stored, for example after a camel-case
                    // naming rule.
                    var propertyName = context.Settings.ReflectionService.GetPropertyName(property, context.Settings);
                    context.Schema.Properties.Remove(propertyName);
                }
            }
        }
    }
}
