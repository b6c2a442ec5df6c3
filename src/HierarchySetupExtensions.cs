/*
 * Registers hierarchy services and registrations with dependency injection, and at run time picks
 * the translator for a hierarchy node. During initialization, entity, translator and filter
 * registrations are added to the service collection as singleton instances. The translator and
 * filter methods read those instances back from the collection to reject duplicates before adding
 * a new one. Filter registration at load, start or version start instead goes to the shared
 * VersionedHierarchyNodeFilters singleton taken from the service provider, so
 * AddHierarchyNodeFilters must have run first. GetHierarchyNodeTranslator matches a registration
 * by hierarchy name and the node's runtime type, and otherwise falls back to
 * DefaultHierarchyNodeTranslator.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using FendaVia.Em2s;
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.Hierarchies;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.Hierarchy;
using Lordetro.Em2s.Application.Web.API.Abstractions.Hierarchy;
using Lordetro.Em2s.Application.Web.API.Hierarchy;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lordetro.Em2s.Application;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public static class HierarchySetupExtensions
{
    public const string UseHierarchyFeatureOptionsInsteadObsoleteMessage =
        "This method is now accessible through the RuntimeInitializationContext.Features.Hierarchy() options.";

    [Obsolete(UseHierarchyFeatureOptionsInsteadObsoleteMessage)]
    public static RuntimeInitializationContext RegisterHierarchyRootEntity<TEntity>(this RuntimeInitializationContext context, bool registerDerivedTypes = false)
        where TEntity : EntityBase
    {
        // AddSingleton always appends a new descriptor, so registering the same entity type twice
        // leaves two registrations in the collection.
        context.Services.AddSingleton(new HierarchyRootEntityRegistration(typeof(TEntity), registerDerivedTypes));
        return context;
    }

    [Obsolete(UseHierarchyFeatureOptionsInsteadObsoleteMessage)]
    public static RuntimeInitializationContext RegisterHierarchyNavigationEntity<TEntity>(this RuntimeInitializationContext context, bool registerDerivedTypes = false)
            where TEntity : EntityBase
    {
        context.Services.AddSingleton(new HierarchyNavigationEntityRegistration(typeof(TEntity), registerDerivedTypes));
        return context;
    }

    public static IServiceCollection AddHierarchyDependencyGraph(this IServiceCollection services)
    {
        // AddSingleton rather than TryAdd, so a second call adds another descriptor, and resolving
        // IHierarchyDependencyGraph then gives the last one registered.
        return services.AddSingleton<IHierarchyDependencyGraph, HierarchyDependencyGraph>();
    }

    /// <summary>
    /// Adds the services that hold the versioned hierarchy node filters and resolve the filters of a
    /// hierarchy.
    /// </summary>
    public static IServiceCollection AddHierarchyNodeFilters(this IServiceCollection services)
    {
        // TryAdd keeps any existing registration, so repeated calls do nothing. Being a singleton,
        // the store gathers the filters from every later-stage registration in one shared
        // instance.
        services.TryAddSingleton<VersionedHierarchyNodeFilters>();
        services.TryAddTransient<HierarchyNodeFiltersFactory>();
        return services;
    }

    [Obsolete(UseHierarchyFeatureOptionsInsteadObsoleteMessage)]
    public static RuntimeInitializationContext RegisterHierarchyNodeTranslator<THierarchyNode, TTranslator>(this RuntimeInitializationContext context, string hierarchyName)
        where THierarchyNode : HierarchyNode
        where TTranslator : HierarchyNodeTranslator<THierarchyNode>
    {
        ValidationHelper.IsNotNullOrWhiteSpace(hierarchyName, nameof(hierarchyName));

        // Duplicates are found by scanning the service collection for registrations made so far.
        // A node type and hierarchy name that both match count as a duplicate, whatever the
        // translator, since the lookup takes one translator per node type; names are compared
        // ignoring case.
        if (context.GetHierarchyNodeTranslatorRegistrations()
            .Any(a => String.Equals(a.HierarchyName, hierarchyName, StringComparison.OrdinalIgnoreCase) &&
                      a.HierarchyNodeType == typeof(THierarchyNode)))
        {
            throw new InvalidOperationException($"The hierarchy node translator '{typeof(TTranslator)}' for the node type '{typeof(THierarchyNode)}' on the hierarchy '{hierarchyName}' is already registered");
        }

        // The variable is typed as the base class so that AddSingleton registers it under
        // HierarchyNodeTranslatorRegistrationBase. That is the service type
        // GetHierarchyNodeTranslator enumerates and the type
        // GetHierarchyNodeTranslatorRegistrations filters on.
        HierarchyNodeTranslatorRegistrationBase hierarchyNodeTranslatorRegistration = new HierarchyNodeTranslatorRegistration<THierarchyNode, TTranslator>(hierarchyName);
        context.Services.AddSingleton(hierarchyNodeTranslatorRegistration);
        // The translator type is registered transient so that it can be resolved by type at
        // lookup; each resolution builds a new instance.
        context.Services.AddTransient<TTranslator>();

        return context;
    }

    [Obsolete(UseHierarchyFeatureOptionsInsteadObsoleteMessage)]
    public static RuntimeInitializationContext RegisterHierarchyNodeFilter<TFilter>(this RuntimeInitializationContext context,
        string hierarchyName)
        where TFilter : HierarchyNodeFilterBase
    {
        ValidationHelper.IsNotNullOrWhiteSpace(hierarchyName, nameof(hierarchyName));

        // Here a duplicate needs both the same hierarchy name (ignoring case) and the same filter
        // type, so several different filters can be registered on one hierarchy.
        if (context.GetHierarchyNodeFilterRegistrations()
            .Any(a => String.Equals(a.HierarchyName, hierarchyName, StringComparison.OrdinalIgnoreCase) &&
                      a.FilterType == typeof(TFilter)))
        {
            throw new InvalidOperationException($"The hierarchy node filter '{typeof(TFilter)}' on the hierarchy '{hierarchyName}' is already registered");
        }

        // As with translators, the base-class variable type makes the registration land under
        // HierarchyNodeFilterRegistrationBase, where GetHierarchyNodeFilterRegistrations finds it.
        HierarchyNodeFilterRegistrationBase hierarchyNodeFiltersRegistration = new HierarchyNodeFilterRegistration<TFilter>(hierarchyName);
        context.Services.AddSingleton(hierarchyNodeFiltersRegistration);
        context.Services.AddTransient<TFilter>();

        return context;
    }

    [Obsolete("Prefer using the RegisterHierarchyNodeFilter<TFilter>(this RuntimeStartedContext,string) method overload using the RuntimeModuleBase.OnRuntimeStarted(RuntimeStartedContext) hook instead." +
              "The IExecutionApplicationModule.Loaded(IExecutionApplicationModuleLoadedContext) should be refactored to leverage more modern ModuleBase hook methods.")]
    public static IExecutionApplicationModuleLoadedContext RegisterHierarchyNodeFilter<TFilter>(this IExecutionApplicationModuleLoadedContext context,
        string hierarchyName)
        where TFilter : HierarchyNodeFilterBase
    {
        ValidationHelper.IsNotNullOrWhiteSpace(hierarchyName, nameof(hierarchyName));

        VersionedHierarchyNodeFilters versionedFilters = context.GetService<VersionedHierarchyNodeFilters>();
        // This goes to the versioned filter store, not the service collection, so the duplicate
        // check of the initialization overload never sees filters added here.
        versionedFilters.RegisterVersionedHierarchyNodeFilter<TFilter>(hierarchyName);

        return context;
    }

    [Obsolete("Prefer using the RegisterHierarchyNodeFilter<TFilter>(RuntimeVersionStartedContext, string) extension since RuntimeStartedContext is triggered only once when instance is started")]
    public static RuntimeStartedContext RegisterHierarchyNodeFilter<TFilter>(this RuntimeStartedContext context,
        string hierarchyName)
        where TFilter : HierarchyNodeFilterBase => RegisterHierarchyNodeFilter<RuntimeStartedContext, TFilter>(context, hierarchyName);

    public static RuntimeVersionStartedContext RegisterHierarchyNodeFilter<TFilter>(this RuntimeVersionStartedContext context,
        string hierarchyName)
        where TFilter : HierarchyNodeFilterBase => RegisterHierarchyNodeFilter<RuntimeVersionStartedContext, TFilter>(context, hierarchyName);

    public static IExecutionApplicationModuleStartedContext RegisterHierarchyNodeFilter<TFilter>(this IExecutionApplicationModuleStartedContext context,
        string hierarchyName)
        where TFilter : HierarchyNodeFilterBase
    {
        ValidationHelper.IsNotNullOrWhiteSpace(hierarchyName, nameof(hierarchyName));

        // If the store is missing, this overload throws an InvalidOperationException that names
        // it, rather than continuing with a null.
        VersionedHierarchyNodeFilters versionedFilters = context.GetService<VersionedHierarchyNodeFilters>() ?? throw new InvalidOperationException("The service registering versioned hierarchy node filters could not be found");
        versionedFilters.RegisterVersionedHierarchyNodeFilter<TFilter>(hierarchyName);

        return context;
    }

    [Obsolete(UseHierarchyFeatureOptionsInsteadObsoleteMessage)]
    public static RuntimeInitializationContext RegisterNavigationHierarchyNodeFilter<TFilter>(this RuntimeInitializationContext context)
        where TFilter : HierarchyNodeFilterBase
    {
        // Goes through the same duplicate check as a named registration, using the default
        // navigation hierarchy name.
        return RegisterHierarchyNodeFilter<TFilter>(context, DefaultHierarchyDefinitions.NavigationHierarchy);
    }

    [Obsolete(UseHierarchyFeatureOptionsInsteadObsoleteMessage)]
    public static RuntimeInitializationContext RegisterWorkspaceHierarchyNodeFilter<TFilter>(this RuntimeInitializationContext context)
        where TFilter : HierarchyNodeFilterBase
    {
        return RegisterHierarchyNodeFilter<TFilter>(context, DefaultHierarchyDefinitions.WorkspaceHierarchy);
    }

    internal static HierarchyNodeTranslatorBase GetHierarchyNodeTranslator(this System.IServiceProvider serviceProvider, string hierarchyName, HierarchyNode node)
    {
        ValidationHelper.IsNotNullOrWhiteSpace(hierarchyName, nameof(hierarchyName));
        ValidationHelper.IsNotNull(node, nameof(node));

        // Matching uses the exact runtime type, so a derived node type with no registration of its
        // own gets the default translator. SingleOrDefault throws if two registrations match; the
        // duplicate check in RegisterHierarchyNodeTranslator prevents that for translators added
        // through it.
        HierarchyNodeTranslatorRegistrationBase? foundRegistration =
            serviceProvider.GetServices<HierarchyNodeTranslatorRegistrationBase>()
                .ToArray()
                .SingleOrDefault(r => String.Equals(r.HierarchyName, hierarchyName, StringComparison.OrdinalIgnoreCase) &&
                                      r.HierarchyNodeType == node.GetType());
        if (foundRegistration is not null)
        {
            // GetRequiredService throws when the translator type is not registered. The `as` cast
            // returns null rather than throwing if the resolved object is not a
            // HierarchyNodeTranslatorBase.
            return serviceProvider.GetRequiredService(foundRegistration.TranslatorType) as HierarchyNodeTranslatorBase;
        }

        // Used when no registration matches. GetRequiredService throws if
        // DefaultHierarchyNodeTranslator was never registered.
        return serviceProvider.GetRequiredService<DefaultHierarchyNodeTranslator>();
    }

    internal static IEnumerable<HierarchyNodeTranslatorRegistrationBase> GetHierarchyNodeTranslatorRegistrations(this RuntimeInitializationContext context)
    {
        // Only descriptors that carry a ready-made instance are seen, so a registration added
        // through a factory or an implementation type does not count for the duplicate check.
        return context.Services.Where(a => a.ImplementationInstance is HierarchyNodeTranslatorRegistrationBase)
            .Select(a => a.ImplementationInstance)
            .OfType<HierarchyNodeTranslatorRegistrationBase>();
    }

    internal static IEnumerable<HierarchyNodeFilterRegistrationBase> GetHierarchyNodeFilterRegistrations(this RuntimeInitializationContext context)
    {
        return context.Services.Where(a => a.ImplementationInstance is HierarchyNodeFilterRegistrationBase)
            .Select(a => a.ImplementationInstance)
            .OfType<HierarchyNodeFilterRegistrationBase>();
    }

    private static TRuntimeContext RegisterHierarchyNodeFilter<TRuntimeContext, TFilter>(TRuntimeContext context, string hierarchyName)
        where TRuntimeContext : RuntimeContextBase
        where TFilter : HierarchyNodeFilterBase
    {
        ValidationHelper.IsNotNullOrWhiteSpace(hierarchyName, nameof(hierarchyName));

        // GetRequiredService throws InvalidOperationException when AddHierarchyNodeFilters has not
        // registered the store.
        VersionedHierarchyNodeFilters versionedFilters = context.ServiceProvider.GetRequiredService<VersionedHierarchyNodeFilters>();
        versionedFilters.RegisterVersionedHierarchyNodeFilter<TFilter>(hierarchyName);

        return context;
    }
}
