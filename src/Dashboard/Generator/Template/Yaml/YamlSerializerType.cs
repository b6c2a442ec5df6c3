/*
 * Holds a Type given at construction and exposes it read-only.
 */
namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Yaml;

public class YamlSerializerType : IYamlSerializerType
{
    public YamlSerializerType(Type type)
    {
        Type = type;
    }
    
    public Type Type { get; }
}
