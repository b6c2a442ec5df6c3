using Lordetro.Em2s.Application.TimeSeries;
using FendaVia.Em2s.TimeSeries;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers;

/// <summary>
/// Represents a scalar data source target of a widget.
/// </summary>
public class WidgetScalarDataSource
{
    /// <summary>
    /// Gets the data source.
    /// </summary>
    public ScalarDataSource DataSource { get; init; }

    /// <summary>
    /// Gets or sets the time series resolved from the scalar data source.
    /// </summary>
    public TimeSeriesBase TimeSeries { get; set; }
}
