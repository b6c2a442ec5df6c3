/*
 * A model input exposes nothing but a string key.
 */
namespace Lordetro.Em2s.Application.Modeling;

public interface IModelInput
{
    string Key { get; }
}
