/*
 * Records which filter type applies to a named hierarchy; the generic subclass fills FilterType
 * from its type argument, limited to HierarchyNodeFilterBase types.
 */
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Web.API.Hierarchy;

internal abstract class HierarchyNodeFilterRegistrationBase
{
    protected HierarchyNodeFilterRegistrationBase(Type filterType, string hierarchyName)
    {
        // Only the name is validated, so blank or whitespace names throw; filterType is stored
        // unchecked.
        ValidationHelper.IsNotNullOrWhiteSpace(hierarchyName, nameof(hierarchyName));

        FilterType = filterType;
        HierarchyName = hierarchyName;
    }

    public string HierarchyName { get; }

    public Type FilterType { get; }
}

internal class
    HierarchyNodeFilterRegistration<TFilter> : HierarchyNodeFilterRegistrationBase
    where TFilter : HierarchyNodeFilterBase
{
    public HierarchyNodeFilterRegistration(string hierarchyName) : base(typeof(TFilter), hierarchyName)
    {
    }
}
