/*
 * Declares three fixed platform views, UndefinedView at 0 followed by WorkspaceView and
 * ReportView, each built from an integer and a name through the Enumeration base.
 */
namespace Lordetro.Em2s.Application.Hierarchy
{
    public class DefaultPlatformViews : Enumeration
    {
        public static readonly DefaultPlatformViews UndefinedView = new(0, "UndefinedView");
        public static readonly DefaultPlatformViews WorkspaceView = new(1, "WorkspaceView");
        public static readonly DefaultPlatformViews ReportView = new(2, "ReportView");

        protected DefaultPlatformViews(int value, string displayName) : base(value, displayName)
        {
        }

        /// <summary>
        /// Returns Name wherever a string is expected; a null view throws.
        /// </summary>
        public static implicit operator string(DefaultPlatformViews context)
        {
            return context.Name;
        }
    }
}
