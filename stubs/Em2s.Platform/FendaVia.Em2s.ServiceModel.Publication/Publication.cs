// Stand-in for platform contracts of the publication web services: data sources a service
// publishes, and the configurators modules write. Only what this project calls.
using System.Collections;

namespace FendaVia.Em2s.ServiceModel.Publication
{
    /// <summary>What a publication request carries.</summary>
    public interface IPublicationRequestContext
    {
    }

    /// <summary>Publishes a set of items.</summary>
    public interface IDataSource
    {
        Task<IEnumerable> GetDataAsync(IPublicationRequestContext context, CancellationToken cancellationToken = default);
    }

    /// <summary>Publishes items by id.</summary>
    public interface IIdentifiableDataSource
    {
        Task<object> GetDataAsync(IPublicationRequestContext context, string id, CancellationToken cancellationToken = default);
    }
}

namespace FendaVia.Em2s.ServiceModel.Publication.Fluent
{
    /// <summary>Configures a publication web service.</summary>
    public interface IPublicationWebServiceConfigurator
    {
    }
}
