/*
 * Registers hierarchy components into the runtime's service collection at startup. Hierarchy wraps
 * the feature context in an options object and passes it to a configure callback. Each Register
 * method then adds a singleton registration record naming the hierarchy and types, plus a
 * transient registration of the implementing type so it can be resolved later. Every method
 * returns the same options, so calls chain. Extender, filter and translator registrations scan
 * earlier records and throw on a duplicate, comparing hierarchy names case-insensitively.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using FendaVia.Em2s;
using FendaVia.Em2s.Hierarchies;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.Web.API.Hierarchy;

namespace Lordetro.Em2s.Application.Hierarchy
{
    [ExcludeFromCodeCoverage]
    public static class Em2sFeaturesExtensions
    {
        /// <summary>
        /// Returns the original features rather than the options. A null configure registers
        /// nothing. The options carry only the context, so all effects are service registrations.
        /// </summary>
        public static Em2sFeatures Hierarchy(this Em2sFeatures features, Action<Em2sHierarchyFeatureOptions> configure)
        {
            var options = new Em2sHierarchyFeatureOptions(features.Context);
            configure?.Invoke(options);
            return features;
        }

        public static Em2sHierarchyFeatureOptions RegisterEntityHierarchyNodeExtender<TEntity, TEntityHierarchyNodeExtender>(this Em2sHierarchyFeatureOptions options, string hierarchyName)
            where TEntity : IEntityBase
            where TEntityHierarchyNodeExtender : IEntityHierarchyNodeExtender
        {
            ValidationHelper.IsNotNullOrWhiteSpace(hierarchyName, nameof(hierarchyName));

            // Only descriptors registered as instances are inspected. A duplicate needs entity
            // type, extender type and hierarchy name (ignoring case) to all match. So "Orders" and
            // "orders" with the same types collide, while a second extender type for the same
            // entity and hierarchy is accepted.
            if (options.Context.Services.Any(s => s.ImplementationInstance is EntityHierarchyNodeExtenderRegistration registration
                                                  && registration.EntityType == typeof(TEntity)
                                                  && registration.ExtenderType == typeof(TEntityHierarchyNodeExtender)
                                                  && String.Equals(registration.HierarchyName, hierarchyName, StringComparison.OrdinalIgnoreCase)))
            {
                throw new InvalidOperationException($"The extender '{typeof(TEntityHierarchyNodeExtender)}' for the entity type '{typeof(TEntity)}' on the hierarchy '{hierarchyName}' was already registered");
            }

            // This singleton record is what the duplicate scan above looks for, so both steps must
            // stay in step.
            options.Context.Services.AddSingleton(new EntityHierarchyNodeExtenderRegistration(hierarchyName, typeof(TEntity), typeof(TEntityHierarchyNodeExtender)));
            // Added without a check, so one extender used on two hierarchies gets two identical
            // transient descriptors.
            options.Context.Services.AddTransient(typeof(TEntityHierarchyNodeExtender));

            return options;
        }

        public static Em2sHierarchyFeatureOptions RegisterNamedHierarchyBuilder<T>(this Em2sHierarchyFeatureOptions options)
            where T : INamedHierarchyBuilder
        {
            // Appended rather than replaced, so every registered builder is available as a
            // collection of INamedHierarchyBuilder. Registering the same T twice adds it twice.
            options.Context.Services.AddTransient(typeof(INamedHierarchyBuilder), typeof(T));

            // The view type is looked up from the builder type and may be null, in which case no
            // view is registered.
            var defaultHierarchyViewType = typeof(T).GetDefaultHierarchyViewType();
            if (defaultHierarchyViewType != null)
            {
                // TryAdd keeps a view type shared by several builders down to one registration.
                options.Context.Services.TryAddTransient(defaultHierarchyViewType);
            }

            return options;
        }

        public static Em2sHierarchyFeatureOptions RegisterHierarchyNavigationEntity<TEntity>(this Em2sHierarchyFeatureOptions options, bool registerDerivedTypes = false)
            where TEntity : EntityBase
        {
            // There is no duplicate check here. Repeated calls add separate records, each keeping
            // its own registerDerivedTypes flag.
            options.Context.Services.AddSingleton(new HierarchyNavigationEntityRegistration(typeof(TEntity), registerDerivedTypes));

            return options;
        }

        public static Em2sHierarchyFeatureOptions RegisterHierarchyRootEntity<TEntity>(this Em2sHierarchyFeatureOptions options, bool registerDerivedTypes = false)
            where TEntity : EntityBase
        {
            options.Context.Services.AddSingleton(new HierarchyRootEntityRegistration(typeof(TEntity), registerDerivedTypes));

            return options;
        }

        public static Em2sHierarchyFeatureOptions RegisterNavigationHierarchyNodeFilter<TFilter>(this Em2sHierarchyFeatureOptions options)
            where TFilter : HierarchyNodeFilterBase
        {
            // Convenience wrappers that fix the hierarchy name to one of the default definitions.
            return RegisterHierarchyNodeFilter<TFilter>(options, DefaultHierarchyDefinitions.NavigationHierarchy);
        }

        public static Em2sHierarchyFeatureOptions RegisterWorkspaceHierarchyNodeFilter<TFilter>(this Em2sHierarchyFeatureOptions options)
            where TFilter : HierarchyNodeFilterBase
        {
            return RegisterHierarchyNodeFilter<TFilter>(options, DefaultHierarchyDefinitions.WorkspaceHierarchy);
        }

        public static Em2sHierarchyFeatureOptions RegisterHierarchyNodeFilter<TFilter>(this Em2sHierarchyFeatureOptions options, string hierarchyName)
            where TFilter : HierarchyNodeFilterBase
        {
            ValidationHelper.IsNotNullOrWhiteSpace(hierarchyName, nameof(hierarchyName));

            // The scan goes through the context's filter registrations. Name (ignoring case) and
            // exact filter type must both match, so one filter type may serve several hierarchies.
            if (options.Context.GetHierarchyNodeFilterRegistrations().Any(a => String.Equals(a.HierarchyName, hierarchyName, StringComparison.OrdinalIgnoreCase) && a.FilterType == typeof(TFilter)))
            {
                throw new InvalidOperationException($"The hierarchy node filter '{typeof(TFilter)}' on the hierarchy '{hierarchyName}' is already registered");
            }

            var registration = new HierarchyNodeFilterRegistration<TFilter>(hierarchyName);
            // Registered under the base type, so all filter registrations, whatever TFilter is,
            // resolve together as HierarchyNodeFilterRegistrationBase.
            options.Context.Services.AddSingleton<HierarchyNodeFilterRegistrationBase>(registration);
            options.Context.Services.AddTransient<TFilter>();

            return options;
        }

        public static Em2sHierarchyFeatureOptions RegisterHierarchyNodeTranslator<THierarchyNode, TTranslator>(this Em2sHierarchyFeatureOptions options, string hierarchyName)
            where THierarchyNode : HierarchyNode
            where TTranslator : HierarchyNodeTranslator<THierarchyNode>
        {
            ValidationHelper.IsNotNullOrWhiteSpace(hierarchyName, nameof(hierarchyName));

            // A translator counts as a duplicate when the hierarchy name and node type match, whatever
            // its type, since the lookup takes one translator per node type.
            if (options.Context.GetHierarchyNodeTranslatorRegistrations().Any(a => String.Equals(a.HierarchyName, hierarchyName, StringComparison.OrdinalIgnoreCase) && a.HierarchyNodeType == typeof(THierarchyNode)))
            {
                throw new InvalidOperationException($"The hierarchy node translator '{typeof(TTranslator)}' for the node type '{typeof(THierarchyNode)}' on the hierarchy '{hierarchyName}' is already registered");
            }

            // Follows the filter pattern: a record under the shared base type, plus the translator
            // itself as transient.
            var registration = new HierarchyNodeTranslatorRegistration<THierarchyNode, TTranslator>(hierarchyName);
            options.Context.Services.AddSingleton<HierarchyNodeTranslatorRegistrationBase>(registration);
            options.Context.Services.AddTransient<TTranslator>();

            return options;
        }
    }

    [ExcludeFromCodeCoverage]
    public class Em2sHierarchyFeatureOptions
    {
        /// <summary>
        /// Internal, so options objects only come from the Hierarchy method, which supplies the
        /// context.
        /// </summary>
        internal Em2sHierarchyFeatureOptions(RuntimeInitializationContext context)
        {
            this.Context = context;
        }

        internal RuntimeInitializationContext Context { get; }
    }

    /// <summary>
    /// Subclasses with no added members. They let navigation and root entity records be told apart
    /// by type while sharing the base's fields.
    /// </summary>
    public class HierarchyNavigationEntityRegistration : HierarchyEntityRegistrationBase
    {
        public HierarchyNavigationEntityRegistration(Type entityType, bool registerDerivedTypes)
            : base(entityType, registerDerivedTypes)
        {
        }
    }

    public class HierarchyRootEntityRegistration : HierarchyEntityRegistrationBase
    {
        public HierarchyRootEntityRegistration(Type entityType, bool registerDerivedTypes)
            : base(entityType, registerDerivedTypes)
        {
        }
    }
}
