/*
 * Extension methods that configure dynamic reporting. DynamicReport hands the caller's callback an
 * options object over the features' context. AddEntityTypeFilter adds a type to the entity-type
 * filter options. RegisterDataSourceFactory records a factory and entity type under a data source
 * name, then registers the factory as transient so it can be resolved.
 */
using Microsoft.Extensions.DependencyInjection;

using FendaVia.Em2s;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.Reporting.Dynamic;




namespace Lordetro.Em2s.Application.Reporting.Dynamic;
public static class Em2sFeaturesExtensions
{
	public static Em2sFeatures DynamicReport(
		this Em2sFeatures features,
		Action<DynamicReportFeatureOptions>? configure)
	{
		DynamicReportFeatureOptions options = new(features.Context);
		configure?.Invoke(options);
		return features;
	}

	public static DynamicReportFeatureOptions AddEntityTypeFilter<TEntityType>(this DynamicReportFeatureOptions options)
	{
		// Each call adds another Configure callback, and all of them run when the options are
		// first built, so the filter collects every added type.
		options.Context.Services.Configure<DynamicReportEntityTypeFilterOptions>(
			filterOptions => filterOptions.Add(typeof(TEntityType)));

		return options;
	}

	public static DynamicReportFeatureOptions RegisterDataSourceFactory<TFactory>(
		this DynamicReportFeatureOptions options, string dataSourceName)
		where TFactory : class, IDynamicReportDataSourceFactory
	{
		// Without an explicit entity type, IEntityBase is recorded as the entity type.
		options.RegisterDataSourceFactory<TFactory, IEntityBase>(dataSourceName);
		return options;
	}

	public static DynamicReportFeatureOptions RegisterDataSourceFactory<TFactory, TEntityType>(
		this DynamicReportFeatureOptions options, string dataSourceName)
		where TFactory : class, IDynamicReportDataSourceFactory
	{
		options.Context.Services.Configure<DynamicReportDataSourceFactoryOptions>(
			registrations => registrations.Add<TFactory,TEntityType>(dataSourceName));

		// The factory is registered by its concrete type, which is the type recorded in the
		// registration above.
		options.Context.Services.AddTransient<TFactory>();
		return options;
	}
}
