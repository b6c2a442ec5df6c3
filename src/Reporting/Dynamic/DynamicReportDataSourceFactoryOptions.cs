/*
 * Holds factory registrations keyed by data source name; internal code adds them, and consumers
 * read them through a read-only view.
 */
using System;
using System.Collections.Generic;

namespace Lordetro.Em2s.Application.Reporting.Dynamic;

public class DynamicReportDataSourceFactoryOptions
{
    private readonly Dictionary<string, DataSourceFactoryRegistration> registrations = [];
    
    public IReadOnlyDictionary<string, DataSourceFactoryRegistration> Registrations => registrations;
    
    internal void Add<TFactory, TEntityType>(string dataSourceName) where TFactory : class, IDynamicReportDataSourceFactory
    {
        // Dictionary.Add throws ArgumentException if the name is already registered.
        registrations.Add(dataSourceName, new (typeof(TEntityType), typeof(TFactory)));
    }

    public record DataSourceFactoryRegistration(Type EntityType, Type FactoryType);
}
