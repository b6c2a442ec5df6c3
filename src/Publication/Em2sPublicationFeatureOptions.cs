/*
 * Carries the runtime initialization context for the publication extension methods; because its
 * constructor is internal, only this assembly can create it.
 */
using System.Diagnostics.CodeAnalysis;

using FendaVia.Em2s.Runtime;
using FendaVia.Em2s.ServiceModel.Publication.Fluent;

namespace Lordetro.Em2s.Application.Publication;

public class Em2sPublicationFeatureOptions
{
	[ExcludeFromCodeCoverage]
	internal Em2sPublicationFeatureOptions(RuntimeInitializationContext context) => Context = context;

	internal RuntimeInitializationContext Context { get; }
}
