// Stand-in for a platform helper: a feature is enabled when "Features:<name>" is true in the configuration.
using Microsoft.Extensions.Configuration;

namespace FendaVia.Em2s;

public static class FeatureConfigurationExtensions
{
    public static void IfFeatureIsEnabled(this IConfiguration configuration, string feature, Action ifEnabled, Action ifNotEnabled = null)
    {
        if (configuration.GetValue<bool>($"Features:{feature}"))
        {
            ifEnabled?.Invoke();
        }
        else
        {
            ifNotEnabled?.Invoke();
        }
    }
}
