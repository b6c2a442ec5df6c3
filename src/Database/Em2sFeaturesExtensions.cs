/*
 * Database feature extensions that add migration configuration and migration actions to the
 * runtime context's services.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s.Runtime.Database;

namespace Lordetro.Em2s.Application.Database;

[ExcludeFromCodeCoverage]
public static class Em2sFeaturesExtensions
{
    public static Em2sDatabaseFeatureOptions RegisterDatabaseMigration(this Em2sDatabaseFeatureOptions options,
        Action<DatabaseMigrationOptionCollection> collection)
    {
        // Configure appends a configuration callback, so several calls all run, in registration
        // order, on the same DatabaseMigrationOptionCollection when the options are first read.
        options.Context.Services.Configure(collection);
        return options;
    }

    public static Em2sDatabaseFeatureOptions RegisterPreDatabaseMigrationAction<T>(this Em2sDatabaseFeatureOptions options)
        where T : class, IPreDatabaseMigrationAction
    {
        // Transient and additive: each call adds another action, and resolving all
        // IPreDatabaseMigrationAction services returns them in registration order; the post
        // actions below work the same way.
        options.Context.Services.AddTransient<IPreDatabaseMigrationAction, T>();
        return options;
    }
    
    public static Em2sDatabaseFeatureOptions RegisterPostDatabaseMigrationAction<T>(this Em2sDatabaseFeatureOptions options)
        where T : class, IPostDatabaseMigrationAction
    {
        options.Context.Services.AddTransient<IPostDatabaseMigrationAction, T>();
        return options;
    }
}
