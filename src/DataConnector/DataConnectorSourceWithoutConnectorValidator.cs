using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using FendaVia.Em2s.TimeSeries;

namespace Lordetro.Em2s.Application.DataConnector;

using DataConnector = FendaVia.Em2s.DataConnector;

/// <summary>
/// A validator checking that scalar time series with an <see cref="IDataConnectorTimeSeriesSource"/> source has a <see cref="DataConnector"/> attached.
/// </summary>
/// <typeparam name="TConnectorSource">The time series source.</typeparam>
public class DataConnectorSourceWithoutConnectorValidator<TConnectorSource> : IConfigurationVersionValidator
    where TConnectorSource : IDataConnectorTimeSeriesSource
{
    /// <summary>
    /// Validates the <see cref="DataConnector"/> references of the <see cref="ScalarTimeSeries"/> with a defined time series source.
    /// </summary>
    /// <param name="context">The validation context containing the information</param>
    public void Validate(IConfigurationVersionValidationContext context)
    {
        // Keeps scalar series whose source is TConnectorSource but whose connector is missing or
        // does not cast to a DataConnector.
        var scalarsWithNullDataConnector = context.EntityStore.GetAll<ScalarTimeSeries>()
            .Where(x => x.Source is TConnectorSource) // Source should be IDataConnectorTimeSeriesSource
            .Where(x => x.GetConnector()?.TryCastToDataConnector() == null) // Connector should be a data connector
            .ToList();

        if (scalarsWithNullDataConnector.Count <= 0) return;
        foreach (var scalar in scalarsWithNullDataConnector)
        {
            // One error per offending series, identified by its name.
            context.AddError(string.Format(BuildingBlocksResources.DataConnectorSourceWithNullConnector, scalar.Name));
        }
    }
}
