/*
 * Holds an obsolete extension that registers a report data source type together with its content
 * provider. It adds the type through the data sources feature options and registers the provider
 * in the service collection.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.DataSources;

namespace Lordetro.Em2s.Application.Reporting
{
    public static class ReportDataSourceRegistrationExtensions
    {
        internal const string UseUserReportsFeatureOptionsInsteadObsoleteMessage = "This method is now accessible through the RuntimeInitializationContext.Features.UserReports() options.";

        /// <summary>
        /// Register a new <see cref="ReportDataSource"/> type.
        /// </summary>
        [Obsolete(UseUserReportsFeatureOptionsInsteadObsoleteMessage)]
        public static void RegisterReportDataSource<TDataSource, TProvider>(this RuntimeInitializationContext context)
            where TDataSource : ReportDataSource
            where TProvider : ReportDataSourceContentProvider<TDataSource>
        {
            context.Features.DataSources(options => options.AddDataSource<TDataSource>());
            // TryAddTransient keeps the first provider registered for a given data source type, so
            // a later call with another provider is silently ignored rather than rejected.
            context.Services.TryAddTransient<ReportDataSourceContentProvider<TDataSource>, TProvider>();
        }
    }
}
