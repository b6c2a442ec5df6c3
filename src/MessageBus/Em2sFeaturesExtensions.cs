using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.MessageBus;

using System.Diagnostics.CodeAnalysis;
using Bus;

/// <summary>
/// Provides extension methods for enabling EM2S message bus features.
/// </summary>
[ExcludeFromCodeCoverage]
public static class Em2sFeaturesExtensions
{
    /// <summary>
    /// Enables the EM2S message bus feature and allows configuration of the message bus options.
    /// </summary>
    /// <param name="features">
    /// The <see cref="Em2sFeatures"/> instance to which the message bus feature will be added.
    /// </param>
    /// <param name="configure">
    /// An optional action to configure the <see cref="Em2sMessageBusFeatureOptions"/>.
    /// </param>
    /// <returns>
    /// The updated <see cref="Em2sFeatures"/> instance, allowing for method chaining.
    /// </returns>
    public static Em2sFeatures MessageBus(this Em2sFeatures features, Action<Em2sMessageBusFeatureOptions>? configure)
    {
        // The options object wraps the same runtime context, so registrations made in configure go
        // straight into that context's services; nothing is kept on the options after this call.
        var msgBusOptions = new Em2sMessageBusFeatureOptions(features.Context);

        // A null configure is allowed and leaves the feature with no handlers registered here.
        configure?.Invoke(msgBusOptions);

        return features;
    }

    /// <summary>
    /// Registers a specific event handler of type <typeparamref name="TEventHandler"/> for the given event type <typeparamref name="TEvent"/>
    /// in the EM2S message bus.
    /// </summary>
    /// <typeparam name="TEventHandler">The type of the event handler to register.</typeparam>
    /// <typeparam name="TEvent">The type of the event that the handler will process.</typeparam>
    /// <param name="options">
    /// The <see cref="Em2sMessageBusFeatureOptions"/> instance where the event handler will be registered.
    /// </param>
    /// <returns>
    /// The updated <see cref="Em2sMessageBusFeatureOptions"/> instance, allowing for method chaining.
    /// </returns>
    public static Em2sMessageBusFeatureOptions RegisterInternalEventHandler<TEventHandler, TEvent>(this Em2sMessageBusFeatureOptions options)
        where TEventHandler : class, IInternalEventHandler<TEvent>
        where TEvent : class, IInternalEvent
    {
        // Registration is delegated to the runtime context; this wrapper only exists so calls can
        // be chained inside the configure action.
        options.Context.RegisterInternalEventHandler<TEventHandler, TEvent>();
        return options;
    }

    /// <summary>
    /// Registers an external event handler of type <typeparamref name="TEventHandler"/> for the given event type <typeparamref name="TEvent"/>
    /// in the EM2S message bus.
    /// </summary>
    /// <typeparam name="TEventHandler">The type of the event handler to register.</typeparam>
    /// <typeparam name="TEvent">The type of the event that the handler will process.</typeparam>
    /// <param name="options">
    /// The <see cref="Em2sMessageBusFeatureOptions"/> instance where the event handler will be registered.
    /// </param>
    /// <returns>
    /// The updated <see cref="Em2sMessageBusFeatureOptions"/> instance, allowing for method chaining.
    /// </returns>
    public static Em2sMessageBusFeatureOptions RegisterExternalEventHandler<TEventHandler, TEvent>(this Em2sMessageBusFeatureOptions options)
        where TEventHandler : class, IEventHandler<TEvent>
        where TEvent : class, IEvent
    {
        // External handlers go through a separate context registration from internal ones, and the
        // constraints keep IEvent handlers apart from IInternalEvent handlers.
        options.Context.RegisterExternalEventHandler<TEventHandler, TEvent>();
        return options;
    }
}

/// <summary>
/// Represents configuration options for enabling and customizing the Message Bus feature
/// in the EM2S application runtime.
/// </summary>
/// <remarks>
/// This class is used to configure behavior of the Message Bus and provide the required
/// initialization context for set up. It is instantiated internally during the message
/// bus registration process.
/// </remarks>
/// <seealso cref="Em2sFeaturesExtensions.MessageBus(FendaVia.Em2s.Runtime.Em2sFeatures, Action{Em2sMessageBusFeatureOptions})"/>
[ExcludeFromCodeCoverage]
public class Em2sMessageBusFeatureOptions
{
    /// <summary>
    /// Internal so that options can only be obtained through the MessageBus feature call, which
    /// supplies the runtime context.
    /// </summary>
    internal Em2sMessageBusFeatureOptions(RuntimeInitializationContext context)
    {
        Context = context;
    }

    /// <summary>
    /// Internal so that callers outside this assembly reach the context only through the
    /// registration extension methods.
    /// </summary>
    internal RuntimeInitializationContext Context { get; }
}
