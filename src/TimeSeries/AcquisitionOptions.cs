/*
 * Holds acquisition settings that are read from the configuration section named by Key.
 */
namespace Lordetro.Em2s.Application.TimeSeries
{
    internal class AcquisitionOptions
    {
        public static string Key => "Em2s:AcquisitionOptions";

        public bool DisableDefaultConnectorTasksScheduling { get; set; }
    }
}
