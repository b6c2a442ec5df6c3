// Stand-in for a platform contract: writes the values of samples in binary form. Modules implement it.
namespace FendaVia.Em2s.TimeSeries.DataSamples;

public interface IDataSampleValueBinarySerializer<TValue>
{
}
