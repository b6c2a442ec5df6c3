using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Entities.Templating;

/// <summary>
/// Provides extension methods for configuring entity templating in Em2s architectures.
/// </summary>
public static class Em2sFeaturesEntitiesTemplatingExtensions
{
    /// <summary>
    /// Configures templating for entities of type <typeparamref name="TEntity"/>.
    /// </summary>
    /// <typeparam name="TEntity">The type of entity being configured.</typeparam>
    /// <param name="options">The entity feature options to configure.</param>
    /// <param name="configure">An action to configure the entity templating metadata.</param>
    public static Em2sEntityFeatureOptions ConfigureTemplating<TEntity>(this Em2sEntityFeatureOptions options, Action<EntityTemplateMetadataBuilder<TEntity>> configure)
    {
        var builder = new EntityTemplateMetadataBuilder<TEntity>();
        // The callback runs before Build, so everything configured on the builder is captured in
        // the registered metadata.
        configure(builder);

        var templateMetadata = builder.Build();

        // Registered as a singleton instance; calling this again for the same entity type adds a
        // second metadata entry rather than replacing the first.
        options.Context.Services.AddSingleton(templateMetadata);

        return options;
    }

    /// <summary>
    /// Configures templating for an attached property on an entity.
    /// </summary>
    /// <typeparam name="TAttachedProperty">The type of the attached property.</typeparam>
    /// <param name="options">The entity feature options to configure.</param>
    /// <param name="propertyName">The name of the attached property to configure.</param>
    /// <param name="configure">An action to configure the attached property's templating metadata.</param>
    public static Em2sEntityFeatureOptions ConfigureAttachedPropertyTemplating<TAttachedProperty>(
        this Em2sEntityFeatureOptions options,
        string propertyName,
        Action<EntityTemplateMetadataBuilder<TAttachedProperty>> configure) where TAttachedProperty : AttachedProperty
    {
        // The property type's own template metadata is registered first, then the name linking it
        // to its owning entity.
        options.ConfigureTemplating(configure);

        // The property name is stored unvalidated; nothing in this method checks that a property
        // with that name exists.
        var propertyMetadata = new EntityTemplateAttachedPropertyMetadata(propertyName, typeof(TAttachedProperty));

        options.Context.Services.AddSingleton(propertyMetadata);

        return options;
    }
}
