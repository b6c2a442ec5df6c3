using System.Reflection;
using FendaVia.Em2s.Data;

namespace FendaVia.Em2s.Runtime.Database;

/// <summary>
/// Immutable class storing data needed for database migration with flyway
/// </summary>
public class DatabaseMigrationOption
{
    /// <summary>
    /// Private so every instance goes through Create, which validates the names and resolves the
    /// required version from the attribute.
    /// </summary>
    private DatabaseMigrationOption(string componentName, Type typeInAssemblyContainingDatabaseVersion, Type typeInAssemblyContainingEmbeddedScript, string migrationScriptName, Version requiredVersion, string connectionStringName = "DefaultEm2sRepository")
    {
        ConnectionStringName = connectionStringName;
        ComponentName = componentName;
        MigrationScriptName = migrationScriptName;
        RequiredVersion = requiredVersion;
        TypeInAssemblyContainingDatabaseVersion = typeInAssemblyContainingDatabaseVersion;
        TypeInAssemblyContainingEmbeddedScript = typeInAssemblyContainingEmbeddedScript;
    }

    /// <summary>
    /// Connection string name
    /// </summary>
    public string ConnectionStringName { get; }

    /// <summary>
    /// Name of the component to which belongs the migration script
    /// </summary>
    public string ComponentName { get; }

    /// <summary>
    /// Name migration beginning with a V and ending with .sql
    /// </summary>
    public string MigrationScriptName { get; }

    /// <summary>
    /// The version of the release need this migration script.
    /// Usually this is the same version number specified in the migration script name
    /// </summary>
    public Version RequiredVersion { get; }

    /// <summary>
    /// The type defined in the assembly containing the version of the database required
    /// </summary>
    public Type TypeInAssemblyContainingDatabaseVersion{ get; }

    /// <summary>
    /// Type defined in the assembly containing the script to be executed
    /// </summary>
    public Type TypeInAssemblyContainingEmbeddedScript{ get; }

    /// <summary>
    /// Create a new instance of <see cref="DatabaseMigrationOption"/> 
    /// </summary>
    /// <param name="componentName">Name of the the component corresponding to the migration script</param>
    /// <param name="migrationScriptName">Name of the migration script</param>
    /// <param name="connectionStringName">Name of the connection string pointing to the database to update</param>
    public static DatabaseMigrationOption Create<T>(string componentName, string migrationScriptName, string connectionStringName = "DefaultEm2sRepository")
    {
        // Uses the same type for both lookups, so the version attribute and the embedded script
        // are expected in one assembly.
        return Create<T, T>(componentName, migrationScriptName, connectionStringName);
    }

    /// <summary>
    /// Create a new instance of <see cref="DatabaseMigrationOption"/> 
    /// </summary>
    /// <param name="componentName">Name of the the component corresponding to the migration script</param>
    /// <param name="migrationScriptName">Name of the migration script</param>
    /// <param name="connectionStringName">Name of the connection string pointing to the database to update</param>
    /// <typeparam name="TDatabaseVersion">Type defined into the assembly containing the declared database version </typeparam>
    /// <typeparam name="TDatabaseScript">Type defined in the assembly containing the script to be executed</typeparam>
    /// <returns></returns>
    /// <exception cref="InvalidOperationException"></exception>
    /// <exception cref="ArgumentException"></exception>
    public static DatabaseMigrationOption Create<TDatabaseVersion, TDatabaseScript>(string componentName, string migrationScriptName, string connectionStringName = "DefaultEm2sRepository")
    {
        ValidationHelper.IsNotNullOrWhiteSpace(componentName, nameof(componentName));
        ValidationHelper.IsNotNullOrWhiteSpace(migrationScriptName, nameof(migrationScriptName));
        ValidationHelper.IsNotNullOrWhiteSpace(connectionStringName, nameof(connectionStringName));

        // Only the ".sql" suffix is checked, and the comparison is culture-sensitive and
        // case-sensitive, so "V1.SQL" is rejected.
        if (!migrationScriptName.EndsWith(".sql"))
        {
            throw new ArgumentException("Incorrect migration script file name: " + migrationScriptName, nameof(migrationScriptName));
        }

        // Resolved once at creation, so an options instance keeps the version that was present
        // when it was built.
        Version componentVersion = GetComponentVersion(typeof(TDatabaseVersion), componentName);

        return new DatabaseMigrationOption(componentName, typeof(TDatabaseVersion), typeof(TDatabaseScript), migrationScriptName, componentVersion, connectionStringName);

        // Looks on the type first, then on its assembly; SingleOrDefault throws if two attributes
        // at the same level share the component name.
        static Version GetComponentVersion(Type type, string componentName)
        {
            // first we find the assembly attribute, 
            // but we cannot be sure that attribute has been defined with the specified component name
            RequiredDatabaseVersionAttribute? version = type.GetCustomAttributes<RequiredDatabaseVersionAttribute>(true).SingleOrDefault(att => att.ApplicationName == componentName);

            if (version == null)
            {
                Assembly assembly = type.Assembly;

                version = assembly.GetCustomAttributes<RequiredDatabaseVersionAttribute>().SingleOrDefault(att => att.ApplicationName == componentName);

                if (version == null)
                {
                    throw new InvalidOperationException($"Unable to determinate the version of required database, because no RequiredDatabaseVersionAttribute attribute has been found in the '{assembly.FullName}' assembly for the '{componentName}' component");
                }
            }

            if (!Version.TryParse(version.Version, out Version? result))
            {
                throw new InvalidOperationException($"The version specified in the attribute of the '{componentName}' component has an invalid version format number : {version.Version}");
            }

            return result;
        }
    }
}
