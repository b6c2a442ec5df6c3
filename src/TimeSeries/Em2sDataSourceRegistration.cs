/*
 * Records a data source type together with its short type name, without the namespace.
 */
namespace Lordetro.Em2s.Application.TimeSeries;

public class Em2sDataSourceRegistration
{
    public Em2sDataSourceRegistration(Type type)
    {
        Type = type;
        Name = type.Name;
    }

    public string Name { get; }
    public Type Type { get; }
}
