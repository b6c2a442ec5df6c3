/*
 * Extension methods that let a features builder set up observability. Observability wraps the
 * features' context in an options object and passes it to the caller's callback. ConfigureMetrics
 * and ConfigureTraces hand provider-builder callbacks to that context. The two exporter methods
 * read observability settings from configuration and add an OTLP exporter unless that signal's
 * exporter is set to None. Each method returns its receiver, so calls can be chained.
 */
using System.Diagnostics.CodeAnalysis;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Configuration;

using OpenTelemetry.Exporter;
using OpenTelemetry.Metrics;
using OpenTelemetry.Trace;

using FendaVia.Em2s.Runtime;

using Lordetro.Em2s.Application.Entities;

namespace Lordetro.Em2s.Application.Observability;

[ExcludeFromCodeCoverage]
public static class Em2sObservabilityExtensions
{
	public static Em2sFeatures Observability(
		this Em2sFeatures features,
		Action<Em2sObservabilityFeatureOptions>? configure)
	{
		// The options object is not kept, so it can only be used inside the callback; a null
		// callback registers nothing.
		Em2sObservabilityFeatureOptions options = new(features.Context);
		configure?.Invoke(options);
		return features;
	}

	public static Em2sObservabilityFeatureOptions ConfigureMetrics(
		this Em2sObservabilityFeatureOptions options,
		Action<MeterProviderBuilder> meterProvider)
	{
		options.Context.RegisterMetrics(meterProvider);
		return options;
	}

	public static Em2sObservabilityFeatureOptions ConfigureTraces<T>(
		this Em2sObservabilityFeatureOptions options,
		Action<TracerProviderBuilder> tracerProvider)
		where T : class
	{
		// The type T is registered as a singleton before the trace callback is recorded.
		options.Context.Services.AddSingleton<T>();
		options.Context.RegisterTraces(tracerProvider);
		return options;
	}

	public static TracerProviderBuilder AddEm2sOpenTelemetryTracesExporter(this TracerProviderBuilder builder, IConfiguration configuration)
	{
		ObservabilityOptions observabilityOptions = ObservabilityOptions.GetObservabilityOptions(configuration);

		// When the exporter is None, the builder is returned unchanged and no OTLP exporter is
		// added.
		if (observabilityOptions.Exporter.Traces == ObservabilityOptions.TracesExporter.None)
		{
			return builder;
		}

		// Configuration is read once, when this method runs; the lambda captures that result and
		// applies it to the exporter options.
		builder.AddOtlpExporter(opts => observabilityOptions.SetupTracesExporter(opts));

		return builder;
	}

	public static MeterProviderBuilder AddEm2sOpenTelemetryMetricsExporter(this MeterProviderBuilder builder, IConfiguration configuration)
	{
		var observabilityOptions = ObservabilityOptions.GetObservabilityOptions(configuration);

		if (observabilityOptions.Exporter.Metrics == ObservabilityOptions.MetricsExporter.None)
		{
			return builder;
		}

		builder.AddOtlpExporter(opts => observabilityOptions.SetupMetricsExporter(opts));

		return builder;
	}
}
