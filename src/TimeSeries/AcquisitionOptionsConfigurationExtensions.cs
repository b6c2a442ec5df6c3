/*
 * Reads AcquisitionOptions from the runtime configuration section at AcquisitionOptions.Key. When
 * that section is absent, the binder yields null, and a default instance with every flag false is
 * returned instead.
 */
using Microsoft.Extensions.Configuration;
using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.TimeSeries
{
    internal static class AcquisitionOptionsConfigurationExtensions
    {
        public static AcquisitionOptions GetAcquisitionOptionsFromSettings(this RuntimeInitializationContext context)
        {
            return context.Configuration.GetSection(AcquisitionOptions.Key).Get<AcquisitionOptions>() ?? new AcquisitionOptions();
        }
    }
}
