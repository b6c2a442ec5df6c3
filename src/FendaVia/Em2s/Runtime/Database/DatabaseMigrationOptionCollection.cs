/*
 * Collects migration options; each shortcut builds one through DatabaseMigrationOption.Create with
 * its default connection string name, then adds it.
 */
using System.Collections.ObjectModel;

namespace FendaVia.Em2s.Runtime.Database;

public class DatabaseMigrationOptionCollection : Collection<DatabaseMigrationOption>
{
    public void AddSingleMigrationScript<T>(string componentName, string migrationScriptName)
    {
        // If Create throws, nothing is added.
        Add(DatabaseMigrationOption.Create<T>(componentName, migrationScriptName));
    }
    
    public void AddSingleMigrationScript<TDatabaseVersion, TDatabaseScript>(string componentName, string migrationScriptName)
    {
        Add(DatabaseMigrationOption.Create<TDatabaseVersion, TDatabaseScript>(componentName, migrationScriptName));
    }
}
