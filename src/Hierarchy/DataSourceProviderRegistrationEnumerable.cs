namespace Lordetro.Em2s.Application.Hierarchy;

internal static class DataSourceProviderRegistrationEnumerable
{
    /// <summary>The registration as a sequence of one item.</summary>
    internal static IEnumerable<DataSourceProviderRegistrationBase> AsEnumerable(this DataSourceProviderRegistrationBase registration)
    {
        yield return registration;
    }
}
