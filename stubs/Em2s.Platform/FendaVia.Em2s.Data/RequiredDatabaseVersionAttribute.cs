// Stand-in for a platform type: declares the database version a component needs, on a type or on its
// assembly. Only what this project calls.
namespace FendaVia.Em2s.Data;

[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequiredDatabaseVersionAttribute : Attribute
{
    public RequiredDatabaseVersionAttribute(string applicationName, string version)
    {
        ApplicationName = applicationName;
        Version = version;
    }

    public string ApplicationName { get; }

    public string Version { get; }
}
