/*
 * Lets a features builder set up publication. Publication passes the caller's callback an options
 * object that wraps the features' context. AddPublicationServiceConfigurator registers a
 * configurator type, and each resolution creates a new instance.
 */
using Microsoft.Extensions.DependencyInjection;

using FendaVia.Em2s.Runtime;
using FendaVia.Em2s.ServiceModel.Publication.Fluent;

using Lordetro.Em2s.Application.Publication;

using System.Diagnostics.CodeAnalysis;

namespace Lordetro.Em2s.Application.Publication;

[ExcludeFromCodeCoverage]
public static class Em2sFeaturesExtensions
{
	public static Em2sFeatures Publication(
		this Em2sFeatures features,
		Action<Em2sPublicationFeatureOptions>? configure)
	{
		Em2sPublicationFeatureOptions options = new(features.Context);
		configure?.Invoke(options);
		return features;
	}

	public static Em2sPublicationFeatureOptions AddPublicationServiceConfigurator<T>(
		this Em2sPublicationFeatureOptions options)
		where T : class, IPublicationWebServiceConfigurator
	{
		// AddTransient appends a registration, so calling this for several types registers all of
		// them.
		options.Context.Services.AddTransient<IPublicationWebServiceConfigurator, T>();
		return options;
	}
}
