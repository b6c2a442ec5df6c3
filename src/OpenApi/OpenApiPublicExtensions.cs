using System.Diagnostics.CodeAnalysis;
using System.Reflection;

using Microsoft.AspNetCore.Http.Json;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Formatters;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

using NJsonSchema;
using NJsonSchema.Generation;
using NJsonSchema.NewtonsoftJson.Generation;

using NSwag;
using NSwag.Generation;
using NSwag.Generation.AspNetCore;
using NSwag.Generation.Processors;
using NSwag.Generation.Processors.Security;

using Lordetro.Em2s.Application.Modularity;

using JsonSerializerOptions = System.Text.Json.JsonSerializerOptions;

namespace Lordetro.Em2s.Application.OpenApi;

[ExcludeFromCodeCoverage]
internal static class OpenApiPublicExtensions
{
    /// <summary>Registers the services required for OpenAPI 3.0 document generation using NSwag with ASP.NET Core.
    /// Documents with no name specific: `/swagger/v1/swagger.json` are generated. Path security defines the x-api-key.v2</summary>
    /// <param name="serviceCollection">The <see cref="IServiceCollection" />.</param>
    /// <param name="configure">Configures the settings.</param>
    /// <remarks>Use the <see cref="OpenApiPublicDocumentRegistration" /> to get access to the registered document.</remarks>
    public static IServiceCollection AddOpenApiPublicDocument(
        this IServiceCollection serviceCollection,
        Action<AspNetCoreOpenApiDocumentGeneratorSettings, IServiceProvider>? configure = null)
    {
        return serviceCollection.AddSwaggerPublicDocument((settings, services) =>
        {
			settings.SchemaSettings.SchemaType = SchemaType.OpenApi3;
			// Only actions on controllers marked with PublicApiControllerAttribute are included in
			// the public document.
			settings.AddOperationFilter(ctx => ctx.ControllerType.GetCustomAttribute<PublicApiControllerAttribute>() != null);
            // Every operation in the document requires the X-Api-Key header scheme named "ApiKey".
            settings.DocumentProcessors.Add(new SecurityDefinitionAppender("ApiKey", [],
				new OpenApiSecurityScheme {
					Description = "Api key needed to access the endpoints. X-Api-Key: Em2sApiKey",
					In = OpenApiSecurityApiKeyLocation.Header,
					Name = "X-Api-Key",
					Type = OpenApiSecuritySchemeType.ApiKey
				}
			));

			// The caller's settings run last, so they can override the filter, the schema type and
			// the security scheme.
			configure?.Invoke(settings, services);
        });
    }

	private static IServiceCollection AddSwaggerPublicDocument(
            this IServiceCollection serviceCollection,
            Action<AspNetCoreOpenApiDocumentGeneratorSettings, IServiceProvider>? configure = null)
	{
		// The registration is built lazily on first resolve from the provider, which is why MVC
		// and JSON options can be read here.
		return serviceCollection.AddSingleton<NSwag.AspNetCore.OpenApiDocumentRegistration>(services =>
		{
			var settings = new AspNetCoreOpenApiDocumentGeneratorSettings();

			var mvcOptions = services.GetRequiredService<IOptions<MvcOptions>>();

			// This is true when MVC has the System.Text.Json output formatter, and it picks which
			// serializer settings are read below.
			var useSystemTextJson = mvcOptions.Value.OutputFormatters.Any(f => f.GetType().Name == "SystemTextJsonOutputFormatter");

			// Get Newtonsoft JSON Serializer Settings
			var newtonsoftSettings = AspNetCoreOpenApiDocumentGenerator.GetJsonSerializerSettings(services);

			// Get System.Text.Json Serializer Settings
			var systemTextJsonSettings = useSystemTextJson
				? AspNetCoreOpenApiDocumentGenerator.GetSystemTextJsonSettings(services)
				: services.GetService<IOptions<Microsoft.AspNetCore.Http.Json.JsonOptions>>()?.Value.SerializerOptions;


			// Set Serializer Settings
			if (newtonsoftSettings != null && !useSystemTextJson)
			{
				var jsonSchemaGeneratorSettings =
					new NewtonsoftJsonSchemaGeneratorSettings { SerializerSettings = newtonsoftSettings };

				settings.ApplySettings(jsonSchemaGeneratorSettings, mvcOptions.Value);
			}
			else if (systemTextJsonSettings != null)
			{
				var jsonSchemaGeneratorSettings = new SystemTextJsonSchemaGeneratorSettings {SerializerOptions = systemTextJsonSettings};

				settings.ApplySettings(jsonSchemaGeneratorSettings, mvcOptions.Value);
			}
			else
			{
				// With neither serializer configured, default System.Text.Json settings are used
				// so the schema generator always gets settings.
				settings.ApplySettings(new SystemTextJsonSchemaGeneratorSettings(), mvcOptions.Value);
			}

			// This is set after the serializer settings are applied and before the caller's
			// delegate runs, so the OpenApi3 value set in AddOpenApiPublicDocument is the one that
			// stays.
			settings.SchemaSettings.SchemaType = SchemaType.Swagger2;

			// The caller's delegate runs before processors from DI are appended, so processors it
			// adds come before the shared ones.
			configure?.Invoke(settings, services);

			// Add Document Processors from DI
			foreach (var documentProcessor in services.GetRequiredService<IEnumerable<IDocumentProcessor>>())
			{
				settings.DocumentProcessors.Add(documentProcessor);
			}

			// Add Operation Processors from DI
			foreach (var operationProcessor in services.GetRequiredService<IEnumerable<IOperationProcessor>>())
			{
				settings.OperationProcessors.Add(operationProcessor);
			}

			// A distinct registration type keeps public documents apart from the ones registered
			// by AddOpenApiDocument; it is registered as a document registration so it is served.
			return new OpenApiPublicDocumentRegistration(settings.DocumentName, settings);
		});
	}
}
