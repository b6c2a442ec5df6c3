// Stand-in for a platform contract: a client of a model runner service.
namespace Lordetro.Em2s.Dss.Client;

public interface IModelRunnerClient
{
}
