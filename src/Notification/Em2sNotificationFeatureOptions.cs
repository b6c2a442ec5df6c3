/*
 * Carries the runtime initialization context that the notification template registration
 * extensions register providers against. The constructor and Context are internal to this
 * assembly.
 */
using FendaVia.Em2s.Runtime;
using System.Diagnostics.CodeAnalysis;

namespace Lordetro.Em2s.Application.Notification;

[ExcludeFromCodeCoverage]
public class Em2sNotificationFeatureOptions
{
    internal Em2sNotificationFeatureOptions(RuntimeInitializationContext context)
    {
        Context = context;
    }

    internal RuntimeInitializationContext Context { get; }
}
