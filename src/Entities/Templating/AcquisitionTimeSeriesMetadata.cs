using FendaVia.Em2s.TimeSeries;

namespace Lordetro.Em2s.Application.Entities.Templating;

/// <summary>
/// Represents metadata for acquiring time series data that can be retrieved via a provider function.
/// </summary>
public class AcquisitionTimeSeriesMetadata
{
    private readonly Func<object, ScalarTimeSeries> timeSeriesProvider;

    /// <summary>
    /// The provider receives the raw instance as object, so it is responsible for casting it to the
    /// expected entity type.
    /// </summary>
    internal AcquisitionTimeSeriesMetadata(Func<object, ScalarTimeSeries> timeSeriesProvider)
    {
        this.timeSeriesProvider = timeSeriesProvider;
    }

    /// <summary>
    /// Retrieves a scalar time series for the given instance by delegating to an internal time series provider.
    /// </summary>
    public ScalarTimeSeries GetTimeSeries(object instance)
    {
        // Each call runs the provider again; nothing is cached between calls.
        return timeSeriesProvider(instance);
    }
}
