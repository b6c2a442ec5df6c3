using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using FendaVia.Em2s.Runtime;
using FendaVia.Em2s.TimeSeries;
using Lordetro.Em2s.Configuration.Services;

namespace Lordetro.Em2s.Application.Configurator
{
    /// <summary>
    /// Extensions for <see cref="Em2sFeatures"/>.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class Em2sFeaturesExtensions
    {
        /// <summary>
        /// Performs the configurator runtime feature configuration.
        /// </summary>
        /// <param name="features">The features.</param>
        /// <param name="configure">A callback method applied to perform the feature configuration.</param>
        /// <returns>The <see cref="Em2sFeatures"/>.</returns>
        public static Em2sFeatures Configurator(this Em2sFeatures features, Action<Em2sConfiguratorFeatureOptions> configure) {
            // The options only wrap the feature context, so every registration made through them
            // goes into that context's service collection.
            var options = new Em2sConfiguratorFeatureOptions(features.Context);

            // A null callback is allowed and just leaves the features unchanged.
            configure?.Invoke(options);

            return features;
        }

        /// <summary>
        /// Registers a service of type <typeparamref name="TEntityNodeConverterBehavior"/> with an implementation type
        /// <typeparamref name="TEntityNodeConverterBehavior"/> to the dependency injection container.
        ///
        /// If the <typeparamref name="TEntityNodeConverterBehavior"/> has been registered previously, the new registration
        /// will override the older one.
        ///
        /// Typically, this method would be invoked when an entity node converter behavior is to have
        /// a dependency injection.
        /// </summary>
        /// <typeparam name="TEntityNodeConverterBehavior">
        /// The type of <see cref="IEntityNodeConverterBehavior"/> to be registered.
        /// </typeparam>
        /// <param name="options">The <see cref="Em2sConfiguratorFeatureOptions"/> to be configured.</param>
        /// <returns>The same <see cref="Em2sConfiguratorFeatureOptions"/> to perform method chaining.</returns>
        public static Em2sConfiguratorFeatureOptions RegisterEntityNodeConverterBehavior<TEntityNodeConverterBehavior>(this Em2sConfiguratorFeatureOptions options)
            where TEntityNodeConverterBehavior : class, IEntityNodeConverterBehavior {
            // Registered as transient with no duplicate check, so repeated calls add further
            // registrations; a single resolve returns the last one and enumerating returns them
            // all.
            options.Context.Services.AddTransient<IEntityNodeConverterBehavior, TEntityNodeConverterBehavior>();

            return options;
        }

        /// <summary>
        /// Registers a service of type <typeparamref name="TEntityDependenciesProvider"/> with an implementation type
        /// <typeparamref name="TEntityDependenciesProvider"/> to the dependency injection container.
        ///
        /// If the <typeparamref name="TEntityDependenciesProvider"/> has been registered previously, the new registration
        /// will override the older one.
        ///
        /// Typically, this method would be invoked when an enity dependencies provider is to have
        /// a dependency injection.
        /// </summary>
        /// <typeparam name="TEntityDependenciesProvider">
        /// The type of <see cref="IEntityDependenciesProvider"/> to be registered.
        /// </typeparam>
        /// <param name="options">The <see cref="Em2sConfiguratorFeatureOptions"/> to be configured.</param>
        /// <returns>The same <see cref="Em2sConfiguratorFeatureOptions"/> to perform method chaining.</returns>
        public static Em2sConfiguratorFeatureOptions RegisterEntityDependenciesProvider<TEntityDependenciesProvider>(this Em2sConfiguratorFeatureOptions options)
            where TEntityDependenciesProvider : class, IEntityDependenciesProvider {
            // Registered as transient with no duplicate check, so repeated calls add further
            // registrations; a single resolve returns the last one and enumerating returns them
            // all.
            options.Context.Services.AddTransient<IEntityDependenciesProvider, TEntityDependenciesProvider>();

            return options;
        }

        /// <summary>
        /// Registers an attached property attached to entities of type <typeparamref name="TEntity"/>.
        /// </summary>
        /// <typeparam name="TEntity">Type of entity the attached property is to be attached to.</typeparam>
        /// <typeparam name="TAttachedProperty">Type of attached property.</typeparam>
        /// <param name="options">The <see cref="Em2sConfiguratorFeatureOptions"/> to be configured.</param>
        /// <returns>The <see cref="Em2sConfiguratorFeatureOptions"/> to perform method chaining.</returns>
        public static Em2sConfiguratorFeatureOptions RegisterAttachedProperty<TEntity, TAttachedProperty>(this Em2sConfiguratorFeatureOptions options)
            where TEntity : IEntityBase
            where TAttachedProperty : AttachedProperty {
            return RegisterAttachedProperty<TAttachedProperty>(options, typeof(TEntity));
        }

        /// <summary>
        /// Registers an attached property attached to entities of type <paramref name="entityType"/>.
        /// </summary>
        /// <typeparam name="TAttachedProperty">Type of attached property.</typeparam>
        /// <param name="options">The <see cref="Em2sConfiguratorFeatureOptions"/> to be configured.</param>
        /// <param name="entityType">Type of entity the attached property is to be attached to.</param>
        /// <returns>The <see cref="Em2sConfiguratorFeatureOptions"/> to perform method chaining.</returns>
        public static Em2sConfiguratorFeatureOptions RegisterAttachedProperty<TAttachedProperty>(this Em2sConfiguratorFeatureOptions options, Type entityType)
            where TAttachedProperty : AttachedProperty
        {
            // Options are checked here, yet the generic overload reaches this point with the same
            // options, so the check covers both paths.
            ValidationHelper.IsNotNull(options, nameof(options));
            options.Context.RegisterAttachedProperty(entityType, typeof(TAttachedProperty));
            
            return options;
        }

        /// <summary>
        /// Registers an auto configurator.
        ///
        /// If the <typeparamref name="TConfigurationVersionAutoConfigurator"/> has been registered previously, it is
        /// not registered again.
        ///
        /// Typically, this method would be invoked when an auto configurator is to have
        /// a dependency injection.
        /// </summary>
        /// <typeparam name="TConfigurationVersionAutoConfigurator">
        /// The type of <see cref="IConfigurationVersionAutoConfigurator"/> to be registered.
        /// </typeparam>
        /// <param name="options">The <see cref="Em2sConfiguratorFeatureOptions"/> to be configured.</param>
        /// <returns>The same <see cref="Em2sConfiguratorFeatureOptions"/> to perform method chaining.</returns>
        public static Em2sConfiguratorFeatureOptions RegisterAutoConfigurator<TConfigurationVersionAutoConfigurator>(this Em2sConfiguratorFeatureOptions options)
            where TConfigurationVersionAutoConfigurator : class, IConfigurationVersionAutoConfigurator
        {
            // Delegates to the type-based overload so both entry points share one duplicate check.
            RegisterAutoConfigurator(options, typeof(TConfigurationVersionAutoConfigurator));

            return options;
        }
        
        /// <summary>
        /// Registers an auto configurator.
        ///
        /// If the <paramref name="autoConfiguratorType"/> has been registered previously, it is
        /// not registered again.
        ///
        /// Typically, this method would be invoked when an auto configurator is to have
        /// a dependency injection.
        /// </summary>
        /// <param name="options">The <see cref="Em2sConfiguratorFeatureOptions"/> to be configured.</param>
        /// <param name="autoConfiguratorType">
        /// The type of <see cref="IConfigurationVersionAutoConfigurator"/> to be registered.
        /// </param>
        /// <returns>The same <see cref="Em2sConfiguratorFeatureOptions"/> to perform method chaining.</returns>
        public static Em2sConfiguratorFeatureOptions RegisterAutoConfigurator(
            this Em2sConfiguratorFeatureOptions options,
            Type autoConfiguratorType) {
            // The duplicate check compares the service and implementation type together, so
            // distinct auto configurators may all be registered while the same type is added only
            // once. Singletons registered by instance or factory have no implementation type and
            // never count as matches.
            if (!options.Context.Services.Any(p => p.ServiceType == typeof(IConfigurationVersionAutoConfigurator) && p.ImplementationType == autoConfiguratorType))
            {
                // Added as a singleton, so one instance per type is shared for the container's
                // lifetime.
                options.Context.Services.AddSingleton(typeof(IConfigurationVersionAutoConfigurator), autoConfiguratorType);
            }

            return options;
        }

        /// <summary>
        /// Registers a model attached to entities of type <typeparamref name="TEntity"/>.
        /// </summary>
        /// <typeparam name="TEntity">Type of entity the attached entity is to be attached to.</typeparam>
        /// <typeparam name="TAttachedEntity">Type of attached entity.</typeparam>
        /// <param name="options">The <see cref="Em2sConfiguratorFeatureOptions"/> to be configured.</param>
        /// <param name="tag">The tag to identify the attached entity.</param>
        /// <param name="configurationAction">
        /// A callback method used to further configure the <see cref="AttachedEntityConfigurationContext{TVersionableEntity}"/>
        /// that is to be applied to entities of type <typeparamref name="TEntity"/> at runtime.
        /// </param>
        /// <returns>The <see cref="Em2sConfiguratorFeatureOptions"/> to perform method chaining.</returns>
        public static Em2sConfiguratorFeatureOptions RegisterAttachedEntity<TEntity, TAttachedEntity>(
            this Em2sConfiguratorFeatureOptions options,
            AttachedEntityTag tag,
            Action<AttachedEntityConfigurationContext<TAttachedEntity>> configurationAction = null)
            where TEntity : EntityBase
            where TAttachedEntity : EntityBase {
            // Forwards the generic entity type as a Type so both overloads end in the same
            // validated path.
            return RegisterAttachedEntity(options, typeof(TEntity), tag, configurationAction);
        }

        /// <summary>
        /// Registers a model attached to entities of type <paramref name="entityType"/>.
        /// </summary>
        /// <typeparam name="TAttachedEntity">Type of attached entity.</typeparam>
        /// <param name="options">The <see cref="Em2sConfiguratorFeatureOptions"/> to be configured.</param>
        /// <param name="entityType">Type of entity the attached entity is to be attached to.</param>
        /// <param name="tag">The tag to identify the attached entity.</param>
        /// <param name="configurationAction">
        /// A callback method used to further configure the <see cref="AttachedEntityConfigurationContext{TVersionableEntity}"/>
        /// that is to be applied to entities of type <paramref name="entityType"/> at runtime.
        /// </param>
        /// <returns>The <see cref="Em2sConfiguratorFeatureOptions"/> to perform method chaining.</returns>
        public static Em2sConfiguratorFeatureOptions RegisterAttachedEntity<TAttachedEntity>(
            this Em2sConfiguratorFeatureOptions options,
            Type entityType,
            AttachedEntityTag tag,
            Action<AttachedEntityConfigurationContext<TAttachedEntity>> configurationAction = null)
            where TAttachedEntity : EntityBase
        {
            // Options and tag must be non-null; the entity type and configuration action are
            // passed on without checks here, and a null action is allowed by the signature.
            ValidationHelper.IsNotNull(options, nameof(options));
            ValidationHelper.IsNotNull(tag, nameof(tag));
            options.Context.RegisterAttachedEntity(entityType, tag, configurationAction);

            return options;
        }

        /// <summary>
        /// Registers a configuration version validator.
        ///
        /// If the <typeparamref name="TConfigurationVersionValidator"/> has been registered previously, it is
        /// not registered again.
        ///
        /// Typically, this method would be invoked when a configuration version validator is to have
        /// a dependency injection.
        /// </summary>
        /// <typeparam name="TConfigurationVersionValidator">
        /// The type of <see cref="IConfigurationVersionValidator"/> to be registered.
        /// </typeparam>
        /// <param name="options">The <see cref="Em2sConfiguratorFeatureOptions"/> to be configured.</param>
        /// <returns>The same <see cref="Em2sConfiguratorFeatureOptions"/> to perform method chaining.</returns>
        public static Em2sConfiguratorFeatureOptions RegisterConfigurationVersionValidator<TConfigurationVersionValidator>(this Em2sConfiguratorFeatureOptions options)
            where TConfigurationVersionValidator : class, IConfigurationVersionValidator
        {
            // Delegates to the type-based overload so the duplicate check applies to both entry
            // points.
            return RegisterConfigurationVersionValidator(options, typeof(TConfigurationVersionValidator));
        }


        /// <summary>
        /// Registers a configuration version validator.
        ///
        /// If the <paramref name="configurationVersionValidator"/> has been registered previously, it is
        /// not registered again.
        ///
        /// Typically, this method would be invoked when a configuration version validator is to have
        /// a dependency injection.
        /// </summary>
        /// <param name="options">The <see cref="Em2sConfiguratorFeatureOptions"/> to be configured.</param>
        /// <param name="configurationVersionValidator">
        /// The type of <see cref="IConfigurationVersionValidator"/> to be registered.
        /// </param>
        /// <returns>The same <see cref="Em2sConfiguratorFeatureOptions"/> to perform method chaining.</returns>
        public static Em2sConfiguratorFeatureOptions RegisterConfigurationVersionValidator(
            this Em2sConfiguratorFeatureOptions options,
            Type configurationVersionValidator)
        {
            // The duplicate check compares service and implementation type together, so several
            // different validators can be registered but each type only once.
            if (!options.Context.Services.Any(p => p.ServiceType == typeof(IConfigurationVersionValidator) && p.ImplementationType == configurationVersionValidator))
            {
                // Added as a singleton, so one validator instance per type is shared for the
                // container's lifetime.
                options.Context.Services.AddSingleton(typeof(IConfigurationVersionValidator), configurationVersionValidator);
            }

            return options;
        }

        /// <summary>
        /// Registers a service of type <typeparamref name="T"/> with an implementation type
        /// <typeparamref name="T"/> to the dependency injection container.
        ///
        /// Typically, this method would be invoked when a mass edit table metadata builder has to have
        /// a dependency injection.
        /// </summary>
        /// <typeparam name="T">The type of <see cref="IMassEditTableMetadataBuilder"/> to be registered.</typeparam>
        /// <param name="options">The <see cref="Em2sConfiguratorFeatureOptions"/> to be configured.</param>
        /// <returns>The same <see cref="Em2sConfiguratorFeatureOptions"/> to perform method chaining.</returns>
        public static Em2sConfiguratorFeatureOptions RegisterConfiguratorMassEditTableMetadataBuilder<T>(this Em2sConfiguratorFeatureOptions options)
            where T : class, IMassEditTableMetadataBuilder {
            // Transient with no duplicate check, so calling it twice for the same type yields two
            // registrations.
            options.Context.Services.AddTransient<IMassEditTableMetadataBuilder, T>();

            return options;
        }

        /// <summary>
        /// Registers a service of type <typeparamref name="T"/> with an implementation type
        /// <typeparamref name="T"/> to the dependency injection container.
        ///
        /// Typically, this method would be invoked when a form metadata builder has to have
        /// a dependency injection.
        /// </summary>
        /// <typeparam name="T">The type of <see cref="IFormMetadataBuilder"/> to be registered.</typeparam>
        /// <param name="options">The <see cref="Em2sConfiguratorFeatureOptions"/> to be configured.</param>
        /// <returns>The same <see cref="Em2sConfiguratorFeatureOptions"/> to perform method chaining.</returns>
        public static Em2sConfiguratorFeatureOptions RegisterConfiguratorFormMetadataBuilder<T>(this Em2sConfiguratorFeatureOptions options)
            where T : class, IFormMetadataBuilder {
            // Transient with no duplicate check, so calling it twice for the same type yields two
            // registrations.
            options.Context.Services.AddTransient<IFormMetadataBuilder, T>();

            return options;
        }

        /// <summary>
        /// Registers a service of type <typeparamref name="T"/> with an implementation type
        /// <typeparamref name="T"/> to the dependency injection container.
        ///
        /// Typically, this method would be invoked when a configurator tree builder has to have
        /// a dependency injection.
        /// </summary>
        /// <typeparam name="T">The type of <see cref="IConfigurationTreeServiceBuilder"/> to be registered.</typeparam>
        /// <param name="options">The <see cref="Em2sConfiguratorFeatureOptions"/> to be configured.</param>
        /// <returns>The same <see cref="Em2sConfiguratorFeatureOptions"/> to perform method chaining.</returns>
        public static Em2sConfiguratorFeatureOptions RegisterConfiguratorTreeBuilder<T>(this Em2sConfiguratorFeatureOptions options)
            where T : class, IConfigurationTreeServiceBuilder {
            // Transient with no duplicate check, so calling it twice for the same type yields two
            // registrations.
            options.Context.Services.AddTransient<IConfigurationTreeServiceBuilder, T>();

            return options;
        }

        /// <summary>
        /// Registers an object of type <typeparamref name="TObject"/>.
        /// </summary>
        /// <typeparam name="TObject">Type of object to register.</typeparam>
        /// <param name="options">The <see cref="Em2sConfiguratorFeatureOptions"/> to be configured.</param>
        /// <returns>The same <see cref="Em2sConfiguratorFeatureOptions"/> to perform method chaining.</returns>
        public static Em2sConfiguratorFeatureOptions RegisterObject<TObject>(this Em2sConfiguratorFeatureOptions options) where TObject : class {
            options.Context.RegisterObject(typeof(TObject));

            return options;
        }

        /// <summary>
        /// Registers an object.
        /// </summary>
        /// <param name="options">The <see cref="Em2sConfiguratorFeatureOptions"/> to be configured.</param>
        /// <param name="objectType">Type of object to register.</param>
        /// <returns>The same <see cref="Em2sConfiguratorFeatureOptions"/> to perform method chaining.</returns>
        public static Em2sConfiguratorFeatureOptions RegisterObject(this Em2sConfiguratorFeatureOptions options, Type objectType) {
            options.Context.RegisterObject(objectType);

            return options;
        }

        /// <summary>
        /// Registers multiple objects.
        /// </summary>
        /// <param name="options">The <see cref="Em2sConfiguratorFeatureOptions"/> to be configured.</param>
        /// <param name="types">The list of object types to register.</param>
        /// <returns>The same <see cref="Em2sConfiguratorFeatureOptions"/> to perform method chaining.</returns>
        public static Em2sConfiguratorFeatureOptions RegisterObjects(this Em2sConfiguratorFeatureOptions options, IEnumerable<Type> types) {
            // Types are registered one by one in enumeration order; a null sequence throws when
            // the loop starts, and an empty one registers nothing.
            foreach(var type in types) {
                options.RegisterObject(type);
            }

            return options;
        }

        /// <summary>
        /// Registers an entity as a singleton entity.
        /// </summary>
        /// <typeparam name="TEntity">Type of entity to register.</typeparam>
        /// <param name="options">The <see cref="Em2sConfiguratorFeatureOptions"/> to be configured.</param>
        /// <returns>The same <see cref="Em2sConfiguratorFeatureOptions"/> to perform method chaining.</returns>
        public static Em2sConfiguratorFeatureOptions RegisterSingletonEntity<TEntity>(this Em2sConfiguratorFeatureOptions options) where TEntity : EntityBase {
            options.Context.RegisterSingletonEntity(typeof(TEntity));

            return options;
        }

        /// <summary>
        /// Registers an entity as a singleton entity.
        /// </summary>
        /// <param name="options">The <see cref="Em2sConfiguratorFeatureOptions"/> to be configured.</param>
        /// <param name="objectType">Type of object to register.</param>
        /// <returns>The same <see cref="Em2sConfiguratorFeatureOptions"/> to perform method chaining.</returns>
        public static Em2sConfiguratorFeatureOptions RegisterSingletonEntity(this Em2sConfiguratorFeatureOptions options, Type objectType) {
            options.Context.RegisterSingletonEntity(objectType);

            return options;
        }

        /// <summary>
        /// Registers a scalar time series attached to entities of type <typeparamref name="TEntity"/>.
        /// </summary>
        /// <typeparam name="TEntity">Type of entity the scalar time series is to be attached to.</typeparam>
        /// <param name="options">The <see cref="Em2sConfiguratorFeatureOptions"/> to be configured.</param>
        /// <param name="tag">The tag to identify the time series.</param>
        /// <param name="defaultQuantity">Defines default quantity type.</param>
        /// <param name="configurationAction">
        /// A callback method used to further configure the <see cref="AttachedEntityConfigurationContext{TVersionableEntity}"/>
        /// that is to be applied to entities of type <typeparamref name="TEntity"/> at runtime.
        /// </param>
        /// <returns>The <see cref="Em2sConfiguratorFeatureOptions"/> to perform method chaining.</returns>
        public static Em2sConfiguratorFeatureOptions RegisterAttachedScalarTimeSeries
            <TEntity>(
            this Em2sConfiguratorFeatureOptions options,
            AttachedEntityTag tag,
            Enum defaultQuantity = null,
            Action<AttachedEntityConfigurationContext<ScalarTimeSeries>> configurationAction = null)
        {
            // Options and tag must be non-null; a null default quantity is forwarded as is,
            // meaning no default quantity was given.
            ValidationHelper.IsNotNull(options, nameof(options));
            ValidationHelper.IsNotNull(tag, nameof(tag));
            options.Context.RegisterAttachedScalarTimeSeries(typeof(TEntity), tag, defaultQuantity, configurationAction);

            return options;
        }
    }
}
