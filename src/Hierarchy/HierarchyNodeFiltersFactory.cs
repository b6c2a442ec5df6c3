/*
 * Collects filter instances for a named hierarchy from two sources: registrations injected
 * directly, and those supplied by VersionedHierarchyNodeFilters. Hierarchy names match
 * case-insensitively. A versioned registration is skipped when a direct registration already
 * provides the same filter type, so direct registrations take precedence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s;
using Lordetro.Em2s.Application.Web.API.Hierarchy;

namespace Lordetro.Em2s.Application.Hierarchy;

internal class HierarchyNodeFiltersFactory
{
    private readonly IServiceProvider serviceProvider;
    private readonly IEnumerable<HierarchyNodeFilterRegistrationBase> registrations;
    private readonly VersionedHierarchyNodeFilters versionedHierarchyNodeFilters;

    public HierarchyNodeFiltersFactory(IServiceProvider serviceProvider,
        IEnumerable<HierarchyNodeFilterRegistrationBase> registrations,
        VersionedHierarchyNodeFilters versionedHierarchyNodeFilters)
    {
        this.serviceProvider = serviceProvider;
        this.registrations = registrations;
        this.versionedHierarchyNodeFilters = versionedHierarchyNodeFilters;
    }

    internal IReadOnlyCollection<HierarchyNodeFilterBase> GetHierarchyNodeFilters(string hierarchyName)
    {
        // The hierarchy name must not be null or blank.
        ValidationHelper.IsNotNullOrWhiteSpace(hierarchyName, nameof(hierarchyName));
        // ToArray lets the selected registrations be read twice, once for the type set and once
        // for resolution, without filtering again.
        var selectedRegistrations = registrations.Where(r =>
            string.Equals(hierarchyName, r.HierarchyName, StringComparison.OrdinalIgnoreCase)).ToArray();

        var foundFilterTypes = new HashSet<Type>(selectedRegistrations.Select(r => r.FilterType));

        // GetRequiredService throws if the filter type is not registered; the "as" cast yields
        // null for a service that is not a HierarchyNodeFilterBase.
        var configuredFilters = selectedRegistrations
            .Select(r => serviceProvider.GetRequiredService(r.FilterType) as HierarchyNodeFilterBase);

        var versionedFilters = versionedHierarchyNodeFilters
            .GetVersionedHierarchyNodeFilterRegistrations()
            .Where(r =>
                string.Equals(hierarchyName, r.HierarchyName, StringComparison.OrdinalIgnoreCase) &&
                !foundFilterTypes.Contains(r.FilterType)
            ).Select(r => ActivatorUtilities.GetServiceOrCreateInstance(serviceProvider, r.FilterType) as HierarchyNodeFilterBase);

        // Direct filters come first. ToList runs both lazy queries, so service resolution and any
        // exceptions happen here.
        return configuredFilters.Concat(versionedFilters).ToList();
    }
}
