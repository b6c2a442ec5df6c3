// Stand-in for platform types: the contexts the runtime hands to a started module.
namespace FendaVia.Em2s.Runtime;

public abstract class RuntimeContextBase
{
    protected RuntimeContextBase(IServiceProvider serviceProvider)
    {
        ServiceProvider = serviceProvider;
    }

    public IServiceProvider ServiceProvider { get; }
}

public class RuntimeStartedContext : RuntimeContextBase
{
    public RuntimeStartedContext(IServiceProvider serviceProvider) : base(serviceProvider)
    {
    }
}

public class RuntimeVersionStartedContext : RuntimeContextBase
{
    public RuntimeVersionStartedContext(IServiceProvider serviceProvider) : base(serviceProvider)
    {
    }
}
