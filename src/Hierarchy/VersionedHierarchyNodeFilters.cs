using Lordetro.Em2s.Application.Web.API.Hierarchy;

namespace Lordetro.Em2s.Application.Hierarchy;

/// <summary>
/// The hierarchy node filters registered while the application runs (when a module or a
/// configuration version starts), next to those registered at initialization.
/// </summary>
public class VersionedHierarchyNodeFilters
{
    private readonly List<HierarchyNodeFilterRegistrationBase> registrations = new();

    /// <summary>
    /// Registers <typeparamref name="TFilter"/> on the hierarchy. Registering the same filter on the
    /// same hierarchy again, as each version start does, keeps a single registration.
    /// </summary>
    public void RegisterVersionedHierarchyNodeFilter<TFilter>(string hierarchyName)
        where TFilter : HierarchyNodeFilterBase
    {
        var registration = new HierarchyNodeFilterRegistration<TFilter>(hierarchyName);
        lock (registrations)
        {
            if (!registrations.Any(r => r.FilterType == registration.FilterType &&
                                        string.Equals(r.HierarchyName, hierarchyName, StringComparison.OrdinalIgnoreCase)))
            {
                registrations.Add(registration);
            }
        }
    }

    internal IReadOnlyCollection<HierarchyNodeFilterRegistrationBase> GetVersionedHierarchyNodeFilterRegistrations()
    {
        lock (registrations)
        {
            return registrations.ToArray();
        }
    }
}
