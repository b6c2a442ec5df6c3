#nullable enable

using System;

namespace FendaVia.Em2s.Runtime.Database
{
    /// <summary>
    /// Information about a database for a component
    /// </summary>
    /// <param name="ComponentName">Name of the component</param>
    /// <param name="CurrentVersion">Current (actual) version of the component database</param>
    /// <param name="RequiredVersion">Required (expected) version of the component database</param>
    public record ComponentDatabaseVersion(string ComponentName, Version CurrentVersion, Version RequiredVersion)
    {
        /// <summary>
        /// Indicates if the database is up to date
        /// </summary>
        public bool IsUpToDate => CurrentVersion >= RequiredVersion;
    }
}
