/*
 * Registers NSwag OpenAPI documents, one for each API scope. The three-argument overloads forward
 * to the full ones with a callback that does nothing. Both full forms name the document after the
 * scope and limit it to that API group. They take the version from TModule's assembly, describe
 * LocalizableString as a plain string and drop private read-only properties from schemas. The
 * caller's callback runs last, so it can override any of these settings. The public variant
 * registers through AddOpenApiPublicDocument, which also keeps only controllers marked as public
 * and adds an X-Api-Key security scheme.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.DependencyInjection;

using NJsonSchema;
using NJsonSchema.Generation;
using NJsonSchema.Generation.TypeMappers;

using NSwag;
using NSwag.Generation;
using NSwag.Generation.AspNetCore;

using FendaVia.Em2s;
using FendaVia.Em2s.Runtime;

using Lordetro.Em2s.Application.BuildingBlocks.Modularity;
using Lordetro.Em2s.Application.OpenApi;

namespace Lordetro.Em2s.Application.OpenApi;

[ExcludeFromCodeCoverage]
public static class Em2sFeaturesExtensions
{
    public static Em2sOpenApiFeatureOptions AddScopedOpenApiDocument<TModule>(
		this Em2sOpenApiFeatureOptions options,
		string apiScopeName,
		string title)
		where TModule : ModuleBase
    {
		// Passing the no-op lambda keeps a single code path for both overloads.
		return options.AddScopedOpenApiDocument<TModule>(apiScopeName, title, _ => { });
    }

	public static Em2sOpenApiFeatureOptions AddScopedOpenApiDocument<TModule>(
		this Em2sOpenApiFeatureOptions options,
		string apiScopeName,
		string title,
		Action<AspNetCoreOpenApiDocumentGeneratorSettings> configure)
		where TModule : ModuleBase
	{
		options.Context.Services.AddOpenApiDocument((settings, _) =>
		{
			settings.DocumentName = apiScopeName;
			// Only operations whose API group name equals the scope appear in this document.
			settings.ApiGroupNames = [apiScopeName];
			settings.Title = title;
			// ProductVersion comes from the assembly file's version resource and is null if that
			// resource has none.
			settings.Version = FileVersionInfo.GetVersionInfo(typeof(TModule).Assembly.Location).ProductVersion;
			settings.SchemaSettings.TypeMappers.Add(new PrimitiveTypeMapper(typeof(LocalizableString), schema => schema.Type = JsonObjectType.String));
			settings.SchemaSettings.SchemaProcessors.Add(new PrivateReadOnlyPropertyFixSchemaProcessor());

			// This runs after the defaults above, so the caller's settings win.
			configure(settings);
		});

		return options;
	}

	public static Em2sOpenApiFeatureOptions AddScopedOpenApiPublicDocument<TModule>(
	this Em2sOpenApiFeatureOptions options,
	string apiScopeName,
	string title)
	where TModule : ModuleBase
	{
		return options.AddScopedOpenApiPublicDocument<TModule>(apiScopeName, title, _ => { });
	}

	public static Em2sOpenApiFeatureOptions AddScopedOpenApiPublicDocument<TModule>(
		this Em2sOpenApiFeatureOptions options,
		string apiScopeName,
		string title,
		Action<AspNetCoreOpenApiDocumentGeneratorSettings> configure)
		where TModule : ModuleBase
	{
		options.Context.Services.AddOpenApiPublicDocument((settings, _) =>
		{
			settings.DocumentName = apiScopeName;
			settings.ApiGroupNames = [apiScopeName];
			settings.Title = title;
			settings.Version = FileVersionInfo.GetVersionInfo(typeof(TModule).Assembly.Location).ProductVersion;
			settings.SchemaSettings.TypeMappers.Add(new PrimitiveTypeMapper(typeof(LocalizableString), schema => schema.Type = JsonObjectType.String));
			settings.SchemaSettings.SchemaProcessors.Add(new PrivateReadOnlyPropertyFixSchemaProcessor());
			
			configure(settings);
		});

		return options;
	}

	/// <summary>
	/// Used as a schema processor, it runs after each schema is generated and removes properties
	/// that clients should not see.
	/// </summary>
	class PrivateReadOnlyPropertyFixSchemaProcessor : ISchemaProcessor
	{
		public void Process(SchemaProcessorContext context)
		{
			foreach (var contextualProperty in context.ContextualType.Properties)
			{
				var property = contextualProperty.PropertyInfo;

				// The pattern also matches a null getter. For example, a property declared with
				// only a private getter has no setter and a private getter, so it is removed.
				if (property.SetMethod == null &&
					property.GetMethod is not { IsPrivate: false, IsStatic: false })
				{
					// Remove read-only property with private or static accessor
					var propertyName = context.Settings.ReflectionService.GetPropertyName(contextualProperty, context.Settings);
					// The name comes from the reflection service, so it matches the schema key
					// after any naming policy has been applied.
					context.Schema.Properties.Remove(propertyName);
				}
			}
		}
	}
}
