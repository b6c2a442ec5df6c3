using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.DataSources;

namespace Lordetro.Em2s.Application.Reporting.User
{
    /// <summary>
    /// Provides extensions methods to configure the current runtime services and features.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class Em2sFeaturesExtensions
    {
        /// <summary>
        /// Configure the runtime user report feature.
        /// </summary>
        /// <param name="features">EM2S features.</param>
        /// <param name="configure">a configuration delegate to customize the user report feature.</param>
        /// <returns>the EM2S features.</returns>
        public static Em2sFeatures UserReports(this Em2sFeatures features, Action<Em2sUserReportFeatureOptions>? configure)
        {
            // The options only wrap the runtime context, so calls made through them write straight
            // into its service collection.
            Em2sUserReportFeatureOptions options = new(features.Context);

            // A null delegate is allowed and leaves the runtime unchanged.
            configure?.Invoke(options);

            return features;
        }
    
        /// <summary>
        /// Register the report data filter provider <typeparamref name="TReportDataFilterProvider"/> to the current runtime.
        /// </summary>
        /// <typeparam name="TReportDataFilterProvider">the type of report data filter provider to be registered. It should implement the <see cref="IReportDataFilterProvider"/> interface.</typeparam>
        /// <param name="options">user report feature options</param>
        /// <returns>the user report feature options.</returns>
        public static Em2sUserReportFeatureOptions RegisterReportDataFilterProvider<TReportDataFilterProvider>(this Em2sUserReportFeatureOptions options) where TReportDataFilterProvider : class, IReportDataFilterProvider
        {
            var implementationType = typeof(TReportDataFilterProvider);

            // Matches on the exact implementation type, so registering one provider type twice
            // throws while different providers can all coexist.
            if (options.Context.Services.Any(sd => sd.ServiceType == typeof(IReportDataFilterProvider) && sd.ImplementationType == implementationType))
            {
                throw new MultipleRegistrationNotAllowedException($"The {implementationType} report data filter type is already registered");
            }

            // Several providers may be registered; consumers resolving
            // IEnumerable<IReportDataFilterProvider> receive each one.
            options.Context.Services.AddTransient<IReportDataFilterProvider, TReportDataFilterProvider>();

            return options;
        }
    
        /// <summary>
        /// Register the report data source <typeparamref name="TDataSource"/> and its content provider <typeparamref name="TProvider"/> to the current runtime.
        /// </summary>
        /// <typeparam name="TDataSource">the report data source to register.</typeparam>
        /// <typeparam name="TProvider">the content provider to register.</typeparam>
        /// <param name="options">user report feature options</param>
        /// <returns>the user report feature options.</returns>
        public static Em2sUserReportFeatureOptions RegisterReportDataSource<TDataSource, TProvider>(this Em2sUserReportFeatureOptions options) where TDataSource : ReportDataSource where TProvider : ReportDataSourceContentProvider<TDataSource>
        {
            // The data source goes through the data sources feature, which keeps its own
            // registration rules.
            options.Context.Features.DataSources(option => option.AddDataSource<TDataSource>());
            // TryAdd keeps the first provider registered for a given data source; a later call
            // with a different TProvider is silently ignored rather than refused.
            options.Context.Services.TryAddTransient<ReportDataSourceContentProvider<TDataSource>, TProvider>();

            return options;
        }

        /// <summary>
        /// Register the report type <typeparamref name="T"/> to the current runtime.
        /// </summary>
        /// <typeparam name="T">the type of report type to be registered. It should implement the <see cref="IReportType"/> interface.</typeparam>
        /// <param name="options">user report feature options</param>
        /// <returns>the user report feature options.</returns>
        public static Em2sUserReportFeatureOptions RegisterReportType<T>(this Em2sUserReportFeatureOptions options) where T : class, IReportType
        {
            // The check covers registrations from both this method and the obsolete context
            // extension, since both inspect the same service collection.
            CheckReportTypeRegistration(options, typeof(T));

            options.Context.Services.AddTransient<IReportType, T>();
        
            return options;
        }
    
        /// <summary>
        /// Exact-type comparison, so a derived report type is not treated as a duplicate of its
        /// base.
        /// </summary>
        private static void CheckReportTypeRegistration(this Em2sUserReportFeatureOptions options, Type reportType)
        {
            if (options.Context.Services.FirstOrDefault(sd => sd.ServiceType == typeof(IReportType) && sd.ImplementationType == reportType) is not null)
            {
                throw new MultipleRegistrationNotAllowedException($"The {reportType.Name} is already registered and cannot be registered many times.");
            }
        }
    }
}
