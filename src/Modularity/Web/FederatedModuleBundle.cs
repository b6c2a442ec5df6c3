using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Lordetro.Em2s.Application.Modularity.Web;

/// <summary>
/// A module-federation bundle published by a module, as read from its <c>mfe-manifest.json</c>.
/// </summary>
public class FederatedModuleBundle
{
    /// <summary>
    /// The name of the remote container.
    /// </summary>
    [Required]
    public string RemoteName { get; set; }

    /// <summary>
    /// The URI of the remote entry file.
    /// </summary>
    public string RemoteEntry { get; set; }

    /// <summary>
    /// The module exposed to the shell.
    /// </summary>
    public FederatedModuleExposedModule? Core { get; set; }

    /// <summary>
    /// The modules exposed to the extension points of the platform.
    /// </summary>
    public FederatedModuleBundleExtensions? Extensions { get; set; }
}

/// <summary>
/// The modules a bundle exposes to each extension point.
/// </summary>
public class FederatedModuleBundleExtensions
{
    public List<FederatedModuleExposedModule>? Common { get; set; }

    public List<FederatedModuleExposedModule>? Configurator { get; set; }

    public List<FederatedModuleExposedModule>? Dashboard { get; set; }

    public List<FederatedModuleExposedModule>? Reporting { get; set; }

    public List<FederatedModuleExposedModule>? Workspace { get; set; }
}

/// <summary>
/// A module exposed by the remote container; the other manifest fields are kept as they are.
/// </summary>
public class FederatedModuleExposedModule
{
    /// <summary>
    /// The path of the exposed module in the remote container.
    /// </summary>
    [Required]
    public string ExposedModule { get; set; }

    [JsonExtensionData]
    public Dictionary<string, JsonElement>? Properties { get; set; }
}
