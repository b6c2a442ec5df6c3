using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application;

/// <summary>
/// Static class that provide general information about the application
/// </summary>
[ExcludeFromCodeCoverage]
public static class ApplicationVersionInfo
{
    /// <summary>
    /// Returns the file version of the current running application assembly = @(VersionNumber)
    /// </summary>
    public static string? FileVersion => Assembly.GetExecutingAssembly().GetFileVersionInfo()?.FileVersion;

    /// <summary>
    /// Returns the product version of the current running application assembly = +$(Committers-CommitId)
    /// </summary>
    public static string? ProductVersion => Assembly.GetExecutingAssembly().GetFileVersionInfo()?.ProductVersion;

    /// <summary>
    /// Returns the product version without the commit id
    /// </summary>
    public static string? ProductVersionWithoutCommitId => Assembly.GetExecutingAssembly().GetProductVersionWithoutCommitId();
}
