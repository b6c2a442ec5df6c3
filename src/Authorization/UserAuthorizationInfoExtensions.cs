/*
 * Turns a user's hierarchy-node profile assignments into lookups keyed by node id. It then gathers
 * the profiles inherited by a node from its ancestors. Both steps remove duplicate profiles by
 * profile Id and keep the first one seen.
 */
using FendaVia.Em2s;
using FendaVia.Em2s.Hierarchies;

namespace Lordetro.Em2s.Application.Authorization;

/// <summary>
/// Extension methods for UserAuthorizationInfo
/// </summary>
public static class UserAuthorizationInfoExtensions
{
    public static bool IsEmpty(this UserAuthorizationInfo userAuthorizationInfo)
    {
        // Create replaces null arrays with empty ones, so these lengths can be read directly.
        return userAuthorizationInfo.Profiles.Length == 0 && userAuthorizationInfo.Roles.Length == 0;
    }

    public static Dictionary<Guid, IReadOnlyList<ProfileDefinition>> GetProfilesByNodeIdDictionary(this UserAuthorizationInfo userAuthorizationInfo)
    {
        // A null receiver gives an empty lookup rather than an error.
        if (userAuthorizationInfo == null)
        {
            return new Dictionary<Guid, IReadOnlyList<ProfileDefinition>>();
        }

        // Several entries may name the same node. Their profile lists are merged and duplicates
        // are removed. For example, {A,B} and {B,C} for node N give N → [A,B,C].
        return userAuthorizationInfo.Profiles
                                    .GroupBy(p => p.NodeId)
                                    .ToDictionary(grp => grp.Key, grp => (IReadOnlyList<ProfileDefinition>)grp.SelectMany(np => np.Profiles)
                                                                            .GroupBy(p => p.Id)
                                                                            .Select(g => g.First()).ToArray());
    }

    public static ProfileDefinition[] GetAggregatedPermissionsFromAncestors(this HierarchyNodeView node,
        IDictionary<Guid, IReadOnlyList<ProfileDefinition>> profilePermissionsById)
    {
        var aggregatedProfilePermissions = new List<ProfileDefinition>();
        // Ancestors that have no entry in the lookup add nothing.
        foreach (var parent in node.GetAncestors().Nodes)
        {
            if (profilePermissionsById.TryGetValue(parent.Id, out var parentProfiles))
            {
                aggregatedProfilePermissions.AddRange(parentProfiles);
            }
        }

        // The order is the order of the ancestor walk, and a profile repeated on several ancestors
        // is kept once.
        return aggregatedProfilePermissions.GroupBy(p => p.Id).Select(g => g.First()).ToArray();
    }
}
