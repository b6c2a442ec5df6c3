// Stand-in for a platform type: the root of every module, with the hooks the runtime calls in order.
namespace FendaVia.Em2s.Runtime;

public abstract class RuntimeModuleBase
{
    /// <summary>Called by the runtime once, before the services are built.</summary>
    public void Initialize(RuntimeInitializationContext context) => OnInitialize(context);

    /// <summary>Called by the runtime once the application has started.</summary>
    public void RuntimeStarted(RuntimeStartedContext context) => OnRuntimeStarted(context);

    /// <summary>Called by the runtime each time a configuration version starts.</summary>
    public void RuntimeVersionStarted(RuntimeVersionStartedContext context) => OnRuntimeVersionStarted(context);

    protected virtual void OnInitialize(RuntimeInitializationContext context)
    {
    }

    protected virtual void OnRuntimeStarted(RuntimeStartedContext context)
    {
    }

    protected virtual void OnRuntimeVersionStarted(RuntimeVersionStartedContext context)
    {
    }
}
