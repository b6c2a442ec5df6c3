// Stand-in for a platform type: the entry point of the features a module turns on.
namespace FendaVia.Em2s.Runtime;

public class Em2sFeatures
{
    public Em2sFeatures(RuntimeInitializationContext context)
    {
        Context = context;
    }

    public RuntimeInitializationContext Context { get; }
}
