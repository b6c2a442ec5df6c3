/*
 * Declares three fixed hierarchy kinds with values 0 to 2, each built from an integer and a
 * display name passed to the Enumeration base.
 */
namespace Lordetro.Em2s.Application.Hierarchy
{
    public class DefaultHierarchyDefinitions : Enumeration
    {
        public static readonly DefaultHierarchyDefinitions WorkspaceHierarchy = new
            (0, "WorkspaceHierarchy");

        public static readonly DefaultHierarchyDefinitions NavigationHierarchy = new
           (1, "NavigationHierarchy");

        public static readonly DefaultHierarchyDefinitions UserManagementHierarchy = new
           (2, "UserManagementHierarchy");

        protected DefaultHierarchyDefinitions(int value, string displayName) : base(value, displayName)
        {
        }

        /// <summary>
        /// Lets an instance stand in for a string by returning its Name; converting a null
        /// reference throws NullReferenceException.
        /// </summary>
        public static implicit operator string(DefaultHierarchyDefinitions hierarchy)
        {
            return hierarchy.Name;
        }
    }
}
