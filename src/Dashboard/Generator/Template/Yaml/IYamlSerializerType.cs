/*
 * Exposes a CLR type for use in YAML serializer setup.
 */
using System;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Yaml;

public interface IYamlSerializerType
{
    Type Type { get; }
}
