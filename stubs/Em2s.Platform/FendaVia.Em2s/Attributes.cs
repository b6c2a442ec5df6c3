// Stand-in for platform types: named values attached to nodes and data sources. Only what this
// project calls.
namespace FendaVia.Em2s;

/// <summary>Base of the attribute sets: values by name, names compared ordinally.</summary>
public abstract class Attributes : Dictionary<string, object>
{
    protected Attributes() : base(StringComparer.Ordinal)
    {
    }
}

/// <summary>Attributes whose values may be any object.</summary>
public class ObjectAttributes : Attributes
{
}

/// <summary>Attributes whose values are plain values (text, numbers, booleans).</summary>
public class SimpleAttributes : Attributes
{
}
