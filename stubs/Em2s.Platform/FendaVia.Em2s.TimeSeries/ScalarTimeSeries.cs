// Stand-in for a platform type: a time series of scalar values.
namespace FendaVia.Em2s.TimeSeries;

public class ScalarTimeSeries : EntityBase
{
}
