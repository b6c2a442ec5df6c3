// Stand-in for a platform service: publishes an internal event to every handler registered for its
// type, one after the other, and waits for them.
using Microsoft.Extensions.DependencyInjection;

namespace Lordetro.Em2s.Bus;

public class InMemoryInternalEventBus(IServiceProvider services) : IInternalEventBus
{
    public async Task PublishAndWaitAsync<TEvent>(TEvent @event, CancellationToken cancellationToken = default)
        where TEvent : IInternalEvent
    {
        ArgumentNullException.ThrowIfNull(@event);
        using var scope = services.CreateScope();
        foreach (var handler in scope.ServiceProvider.GetServices<IInternalEventHandler<TEvent>>())
        {
            await handler.HandleAsync(@event, cancellationToken);
        }
    }
}
