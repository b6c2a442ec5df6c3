using Microsoft.Extensions.DependencyInjection;
using Lordetro.Em2s.Application.TimeSeries;
using Lordetro.Em2s.Application.Web.API.Abstractions.Hierarchy;
using FendaVia.Em2s;
using FendaVia.Em2s.Runtime;
using FendaVia.Em2s.Hierarchies;

namespace Lordetro.Em2s.Application.Hierarchy;

/// <summary>
/// Obsolete registration entry points, plus the ordering rules that decide which registered
/// provider wins for a node type.
/// </summary>
public static class DataSourceProviderRegistrationExtensions
{
    internal const string UseDataSourcesFeatureOptionsInsteadObsoleteMessage = "This method is now accessible through the RuntimeInitializationContext.Features.DataSources() options.";

    /// <summary>
    /// Registers a <see cref="DataSourceProvider{THierarchyNode}"/> corresponding to the workspace scenario for the given <see cref="RuntimeInitializationContext"/> instance.
    /// </summary>
    /// <param name="context">The target <see cref="RuntimeInitializationContext"/> instance to register <typeparamref name="TProvider"/> to.</param>
    /// <typeparam name="THierarchyNode">Specifies the node root type for the providers.</typeparam>
    /// <typeparam name="TProvider">Specifies the <see cref="DataSourceProvider{THierarchyNode}"/> to register.</typeparam>
    /// <returns>Returns the resulting <see cref="RuntimeInitializationContext"/> instance.</returns>
    [Obsolete(UseDataSourcesFeatureOptionsInsteadObsoleteMessage, false)]
    public static RuntimeInitializationContext RegisterWorkspaceDataSourceProvider<THierarchyNode, TProvider>(this RuntimeInitializationContext context)
        where THierarchyNode : EntityHierarchyNode
        where TProvider : DataSourceProvider<THierarchyNode> =>
        context.RegisterDataSourceProvider<THierarchyNode, TProvider>(DefaultHierarchyDefinitions.WorkspaceHierarchy, DefaultPlatformViews.WorkspaceView);

    /// <summary>
    /// Registers a <see cref="DataSourceProvider{THierarchyNode}"/> corresponding to the reporting scenario for the given <see cref="RuntimeInitializationContext"/> instance.
    /// </summary>
    /// <param name="context">The target <see cref="RuntimeInitializationContext"/> instance to register <typeparamref name="TProvider"/> to.</param>
    /// <typeparam name="THierarchyNode">Specifies the node root type for the providers.</typeparam>
    /// <typeparam name="TProvider">Specifies the <see cref="DataSourceProvider{THierarchyNode}"/> to register.</typeparam>
    /// <returns>Returns the resulting <see cref="RuntimeInitializationContext"/> instance.</returns>
    [Obsolete(UseDataSourcesFeatureOptionsInsteadObsoleteMessage, false)]
    public static RuntimeInitializationContext RegisterReportingDataSourceProvider<THierarchyNode, TProvider>(this RuntimeInitializationContext context)
        where THierarchyNode : HierarchyNode
        where TProvider : DataSourceProvider<THierarchyNode> =>
        context.RegisterDataSourceProvider<THierarchyNode, TProvider>(DefaultHierarchyDefinitions.WorkspaceHierarchy, DefaultPlatformViews.ReportView);

    /// <summary>
    /// Registers a <see cref="DataSourceProvider{THierarchyNode}"/> for the given <see cref="RuntimeInitializationContext"/> instance.
    /// </summary>
    /// <param name="context">The target <see cref="RuntimeInitializationContext"/> instance to register <typeparamref name="TProvider"/> to.</param>
    /// <param name="hierarchyName">Specifies the hierarchy definition name for the provider.</param>
    /// <param name="viewName">Specifies the view context for the provider</param>
    /// <typeparam name="THierarchyNode">Specifies the node root type for the providers.</typeparam>
    /// <typeparam name="TProvider">Specifies the <see cref="DataSourceProvider{THierarchyNode}"/> to register.</typeparam>
    /// <returns>Returns the resulting <see cref="RuntimeInitializationContext"/> instance.</returns>
    [Obsolete(UseDataSourcesFeatureOptionsInsteadObsoleteMessage, false)]
    public static RuntimeInitializationContext RegisterDataSourceProvider<THierarchyNode, TProvider>(this RuntimeInitializationContext context, string hierarchyName, string viewName)
        where THierarchyNode : HierarchyNode
        where TProvider : DataSourceProvider<THierarchyNode>
    {
        // Only the hierarchy name is checked here; the view name is validated by the registration
        // constructor.
        ValidationHelper.IsNotNullOrWhiteSpace(hierarchyName, nameof(hierarchyName));

        var providerType = typeof(TProvider);
        var hierarchyNodeType = typeof(THierarchyNode);

        // Rejects a second provider for the same node type, hierarchy and view, compared
        // case-insensitively; only registrations added as instances are seen.
        foreach (var serviceDescriptor in context.Services)
        {
            if (serviceDescriptor.ImplementationInstance is not DataSourceProviderRegistrationBase existingProvider)
                continue;

            if (existingProvider.HierarchyNodeType != hierarchyNodeType)
                continue;

            if (!existingProvider.HierarchyName.Equals(hierarchyName, StringComparison.OrdinalIgnoreCase))
                continue;

            if (!existingProvider.ViewName.Equals(viewName, StringComparison.OrdinalIgnoreCase))
                continue;

            // Throws before anything is added, so a failed call leaves the service collection
            // unchanged.
            throw new MultipleRegistrationNotAllowedException($"The data source provider '{providerType}' on the hierarchy '{hierarchyName}', the view '{viewName}' and the node type {hierarchyNodeType.Name} is already registered with {existingProvider.ProviderType} type");
        }

        var registration = new DataSourceProviderRegistration<TProvider, THierarchyNode>(viewName, hierarchyName);
        // Registered as a singleton instance so the duplicate check above can find it through
        // ImplementationInstance.
        context.Services.AddSingleton<DataSourceProviderRegistrationBase>(registration);
        // Transient, so the manager gets a new provider on every lookup.
        context.Services.AddTransient<TProvider>();

        return context;
    }

    /// <summary>
    /// Retrieve and return the specific <see cref="DataSourceProviderBase"/> registered for the <paramref name="hierarchyNodeType"/> and the view context from
    /// <paramref name="translationContext"/>
    /// </summary>
    /// <param name="providerManager"></param>
    /// <param name="translationContext">The specific context used for translation.</param>
    /// <param name="hierarchyNodeType">The type of hierarchy node we want the provider for </param>
    /// <returns>The specific <see cref="DataSourceProviderBase"/> registered for the </returns>
    public static DataSourceProviderBase GetDataSourceProvider(this IDataSourceProviderManager providerManager, IHierarchyNodeTranslationContext translationContext, Type hierarchyNodeType)
    {
        // Takes the hierarchy name and view context from the translation context so callers do not
        // pass them separately.
        return providerManager.GetDataSourceProvider(translationContext.HierarchyName, translationContext.Context, hierarchyNodeType);
    }

    /// <summary>
    /// Returns the <see cref="IEnumerable{T}"/> filtered according to <paramref name="hierarchyName"/>, <paramref name="requestedNodeType"/>, and <paramref name="viewContext"/>
    /// </summary>
    /// <param name="providerRegistrations">The <see cref="IEnumerable{T}"/> to filter</param>
    /// <param name="hierarchyName">The name of the target hierarchy definition.</param>
    /// <param name="requestedNodeType">The type of node the return value has to answer to</param>
    /// <param name="viewContext">The context of the executing view</param>
    /// <returns>A filtered <see cref="IEnumerable{T}"/> of all elements that correspond to a valid <see cref="DataSourceProviderBase"/></returns>
    internal static IEnumerable<DataSourceProviderRegistrationBase> FilteredDataSourceProviders(this IEnumerable<DataSourceProviderRegistrationBase> providerRegistrations, string hierarchyName, Type requestedNodeType, HierarchyViewContext viewContext)
    {
        // Materialised once because the collection is scanned twice below.
        var availableRegistrations = providerRegistrations
                                    .Where(elt => elt.HasSameTargetHierarchyAndView(hierarchyName, viewContext))
                                    .ToArray();

        // An exact node-type match wins outright, with no inheritance ranking.
        var matchingProvider = availableRegistrations.SingleOrDefault(elt => elt.HierarchyNodeType == requestedNodeType);

        // Otherwise only registrations for strict base types of the requested type remain; an
        // empty result makes the manager use the built-in default.
        return matchingProvider is not null
               ? matchingProvider.AsEnumerable() // stop there as this is 100% accurate
               : availableRegistrations.Where(elt => requestedNodeType.IsSubclassOf(elt.HierarchyNodeType))
                                       .SortByHigherInheritanceDistanceOnHierarchyNodeType()
                                       .SortDefaultProviderAtEnd()
                                       .ToArray();
    }

    /// <summary>
    /// The hierarchy and view names are compared case-insensitively.
    /// </summary>
    internal static bool HasSameTargetHierarchyAndView(this DataSourceProviderRegistrationBase registration, string hierarchyName, HierarchyViewContext viewContext)
    {
        return registration.HierarchyName.Equals(hierarchyName, StringComparison.OrdinalIgnoreCase) && registration.ViewName.Equals(viewContext.View, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Stable partition: non-default registrations keep their relative order, and default ones
    /// follow in their original order.
    /// </summary>
    internal static IEnumerable<DataSourceProviderRegistrationBase> SortDefaultProviderAtEnd(this IEnumerable<DataSourceProviderRegistrationBase> registrations)
    {
        List<DataSourceProviderRegistrationBase> defaultProviderRegistration = new();
        foreach (DataSourceProviderRegistrationBase registration in registrations)
        {
            if (registration.IsDefault)
            {
                defaultProviderRegistration.Add(registration);
                continue;
            }

            yield return registration;
        }

        //re-push the default provider
        foreach (DataSourceProviderRegistrationBase provider in defaultProviderRegistration)
        {
            yield return provider;
        }
    }

    /// <summary>
    /// Sorts a copy so the source sequence stays as it was.
    /// </summary>
    private static IReadOnlyList<DataSourceProviderRegistrationBase> SortByHigherInheritanceDistanceOnHierarchyNodeType(this IEnumerable<DataSourceProviderRegistrationBase> registrations)
    {
        var sortedRegistrations = new List<DataSourceProviderRegistrationBase>(registrations);
        sortedRegistrations.Sort(NearestInheritanceDegreeRelationshipComparer.Instance);
        return sortedRegistrations;
    }

    /// <summary>
    /// Orders registrations so the most derived node type comes first. With C : B : A and
    /// registrations for A and B, B sorts before A.
    /// </summary>
    private class NearestInheritanceDegreeRelationshipComparer : IComparer<DataSourceProviderRegistrationBase>
    {
        private NearestInheritanceDegreeRelationshipComparer()
        {
        }

        public int Compare(DataSourceProviderRegistrationBase? x, DataSourceProviderRegistrationBase? y)
        {
            // The null checks place nulls first, as required for a consistent comparer.
            if (ReferenceEquals(x, y))
                return 0;

            if (ReferenceEquals(null, y))
                return 1;

            if (ReferenceEquals(null, x))
                return -1;

            // Only the distance from each type to their first shared ancestor matters; the
            // ancestor itself is not used.
            var (_, xDistance, yDistance) = CalculateDistance(x.HierarchyNodeType, y.HierarchyNodeType);

            // Negated so a larger distance, meaning a more derived type, sorts earlier. For x = B
            // and y = A, xDistance is 1 and yDistance is 0, so the result is -1 and B comes first.
            return -xDistance.CompareTo(yDistance);
        }

        /// <summary>
        /// Returns the first ancestor of secondType, walking upward, that also appears in
        /// firstType's chain, with each type's step count to it.
        /// </summary>
        private static DistanceResult CalculateDistance(Type firstType, Type secondType)
        {
            var typeAncestors = new List<Type>();

            // calculate the firstType inheritance path
            while (firstType != typeof(object))
            {
                typeAncestors.Add(firstType);
                firstType = firstType.BaseType!;
            }

            // object is added explicitly so two unrelated classes still share it, at their full
            // depths.
            typeAncestors.Add(typeof(object));

            // calculate the secondType inheritance path
            var otherAncestors = new List<Type>();
            while (secondType != typeof(object))
            {
                otherAncestors.Add(secondType);
                secondType = secondType.BaseType!;
            }

            otherAncestors.Add(typeof(object));

            // Walking secondType upward from itself finds the nearest shared ancestor first.
            for (int d = 0; d < otherAncestors.Count; d++)
            {
                Type current = otherAncestors[d];
                var distance = typeAncestors.IndexOf(current);
                if (distance >= 0) //found shared ancestor
                {
                    return new DistanceResult(typeAncestors[distance], distance, d);
                }
            }

            // Reached only when no shared ancestor exists, which cannot happen for two class
            // chains that both end at object.
            throw new NotSupportedException("Please make sure firstType and secondType are sharing common ancestors");
        }

        public static NearestInheritanceDegreeRelationshipComparer Instance { get; } = new();

        private record DistanceResult(Type SharedAncestor, int FirstTypeDistance, int SecondTypeDistance);
    }
}
