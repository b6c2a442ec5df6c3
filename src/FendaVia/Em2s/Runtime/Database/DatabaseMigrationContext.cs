namespace FendaVia.Em2s.Runtime.Database;

/// <summary>
/// This class is used to store temporary database migration state object.
/// </summary>
public class DatabaseMigrationContext
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DatabaseMigrationContext" /> class.
    /// </summary>
    /// <param name="componentVersions">The component database versions.</param>
    public DatabaseMigrationContext(IEnumerable<ComponentDatabaseVersion> componentVersions)
    {
        // The sequence is copied once so IsUpToDate and later lookups work on the same snapshot.
        ComponentVersions = componentVersions.ToList();
        // An empty list of components counts as up to date, since All on no elements returns true.
        IsUpToDate = ComponentVersions.All(cv => cv.IsUpToDate);
    }

    /// <summary>
    /// Gets a value indicating whether this instance is up to date.
    /// </summary>
    /// <value><c>true</c> if this instance is up to date; otherwise, <c>false</c>.</value>
    public bool IsUpToDate { get; }

    /// <summary>
    /// Gets the component versions.
    /// </summary>
    /// <value>The component versions.</value>
    public IReadOnlyCollection<ComponentDatabaseVersion> ComponentVersions { get; }

    /// <summary>
    /// Gets the information about the database version of a specified component.
    /// </summary>
    /// <param name="componentName">The name of the component.</param>
    /// <returns>The database version information.</returns>
    public ComponentDatabaseVersion? GetComponentDatabaseVersion(string componentName) =>
        ComponentVersions.FirstOrDefault(cv => cv.ComponentName == componentName);
}
