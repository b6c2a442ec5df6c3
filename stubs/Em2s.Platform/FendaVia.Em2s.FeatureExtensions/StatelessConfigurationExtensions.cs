// Stand-in for a platform helper: whether the instance runs stateless, read from "Em2s:Stateless".
using Microsoft.Extensions.Configuration;

namespace FendaVia.Em2s.FeatureExtensions;

public static class StatelessConfigurationExtensions
{
    /// <summary>True when "Em2s:Stateless" is true: nothing resolved before is kept between requests.</summary>
    public static bool IsStateless(this IConfiguration configuration) =>
        configuration?.GetValue<bool>("Em2s:Stateless") ?? false;
}
