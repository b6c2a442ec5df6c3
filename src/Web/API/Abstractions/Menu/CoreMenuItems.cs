/*
 * Internal string identifiers for core menu items, split into top-level entries and the nested
 * Administration and Configurator groups. Every identifier starts with "core.", and each nested
 * one extends its group identifier with one more dotted segment.
 */
namespace Lordetro.Em2s.Application.Web.API.Abstractions.Menu
{
    internal static class CoreMenuItems
    {
        public const string Acquisition = "core.acquisition";

        public const string CommentsOnZone = "core.comments-on-zone";

        public const string Workspace = "core.workspace";

        public const string Dashboard = "core.dashboard";

        public const string System = "core.system";

        #region Administration

        /// <summary>
        /// Identifiers under "core.administration".
        /// </summary>
        public static class Administration
        {
            public const string Group = "core.administration";

            public const string Users = "core.administration.users";

            public const string Profiles = "core.administration.profiles";

            public const string Tasks = "core.administration.tasks";

            public const string Audit = "core.administration.audit";

            /// <summary>
            /// The segment is singular "notification", unlike the constant name.
            /// </summary>
            public const string Notifications = "core.administration.notification";
        }
        #endregion

        #region Configurator

        /// <summary>
        /// Identifiers under "core.configurator".
        /// </summary>
        public static class Configurator
        {
            public const string Group = "core.configurator";

            public const string Entities = "core.configurator.entities";

            public const string Map = "core.configurator.map";

            public const string Versions = "core.configurator.versions";

            public const string MassEditAssets = "core.configurator.mass-edit-assets";

            /// <summary>
            /// Uses the short "ts" segment for time series.
            /// </summary>
            public const string MassEditTimeSeries = "core.configurator.mass-edit-ts";

            /// <summary>
            /// The V2 identifier uses a "bulk-edit-ts" segment rather than "mass-edit".
            /// </summary>
            public const string MassEditTimeSeriesV2 = "core.configurator.bulk-edit-ts";
        }

        #endregion
    }
}
