/*
 * Carries the runtime initialization context so template extension methods can register into its
 * services and return this builder.
 */
using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.Dashboard;

public class DashboardTemplateOptionsBuilder
{
    public DashboardTemplateOptionsBuilder(RuntimeInitializationContext context)
    {
        Context = context;
    }
    
    public RuntimeInitializationContext Context { get; } 
}
