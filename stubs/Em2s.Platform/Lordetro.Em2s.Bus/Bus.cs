// Stand-in for the platform's message bus contracts. Only what this project calls.
namespace Lordetro.Em2s.Bus;

/// <summary>An event published inside one instance of the platform.</summary>
public interface IInternalEvent
{
}

/// <summary>An event exchanged with other instances and services.</summary>
public interface IEvent
{
}

/// <summary>Handles the internal events of type <typeparamref name="TEvent"/>.</summary>
public interface IInternalEventHandler<in TEvent> where TEvent : IInternalEvent
{
    Task HandleAsync(TEvent @event, CancellationToken cancellationToken);
}

/// <summary>Handles the external events of type <typeparamref name="TEvent"/>.</summary>
public interface IEventHandler<in TEvent> where TEvent : IEvent
{
    Task HandleAsync(TEvent @event, CancellationToken cancellationToken);
}

/// <summary>Publishes internal events to their handlers.</summary>
public interface IInternalEventBus
{
    Task PublishAndWaitAsync<TEvent>(TEvent @event, CancellationToken cancellationToken = default) where TEvent : IInternalEvent;
}
