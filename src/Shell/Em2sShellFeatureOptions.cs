/*
 * Carries the runtime initialization context into shell configuration callbacks, from which the
 * menus, search, user-settings and message-area options are built.
 */
using System.Diagnostics.CodeAnalysis;
using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.Shell;

public class Em2sShellFeatureOptions
{
    [ExcludeFromCodeCoverage]
    internal Em2sShellFeatureOptions(RuntimeInitializationContext context)
    {
        Context = context;
    }

    internal RuntimeInitializationContext Context { get; }
}
