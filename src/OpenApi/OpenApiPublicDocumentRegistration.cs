/*
 * Adds nothing to its base; its runtime type alone marks a registration as a public document.
 */
using NSwag.AspNetCore;
using NSwag.Generation.AspNetCore;

namespace Lordetro.Em2s.Application.OpenApi;

internal class OpenApiPublicDocumentRegistration : OpenApiDocumentRegistration
{
	public OpenApiPublicDocumentRegistration(string documentName, AspNetCoreOpenApiDocumentGeneratorSettings settings) : base(documentName, settings) { }
}
