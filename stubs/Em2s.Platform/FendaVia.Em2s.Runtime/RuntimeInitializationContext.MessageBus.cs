// Stand-in for a platform type: the message bus registrations; each handler is added to the services
// under its handler interface, where the bus finds it.
using Lordetro.Em2s.Bus;
using Microsoft.Extensions.DependencyInjection;

namespace FendaVia.Em2s.Runtime;

public partial class RuntimeInitializationContext
{
    public void RegisterInternalEventHandler<TEventHandler, TEvent>()
        where TEventHandler : class, IInternalEventHandler<TEvent>
        where TEvent : class, IInternalEvent =>
        Services.AddTransient<IInternalEventHandler<TEvent>, TEventHandler>();

    public void RegisterExternalEventHandler<TEventHandler, TEvent>()
        where TEventHandler : class, IEventHandler<TEvent>
        where TEvent : class, IEvent =>
        Services.AddTransient<IEventHandler<TEvent>, TEventHandler>();
}
