namespace Lordetro.Em2s.Application.Modularity;

/// <summary>
/// Marks a controller whose actions go into the public OpenAPI documents.
/// </summary>
[AttributeUsage(AttributeTargets.Class, Inherited = false)]
public sealed class PublicApiControllerAttribute : Attribute
{
}
