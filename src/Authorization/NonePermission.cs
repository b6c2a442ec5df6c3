using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Authorization;

/// <summary>
/// Define the "None" permission.
/// Used when none of allowed profiles are required for user to access the resource.
/// </summary>
/// <seealso cref="PermissionDefinition" />
public class NonePermission : PermissionDefinition
{
    /// <summary>
    /// Initializes a new instance of the <see cref="NonePermission"/> class
    /// </summary>
    public NonePermission()
        : base("CoreModule", "NonePermission", LocalizableString.FromString(nameof(NonePermission)))
    {
    }

    /// <inheritdoc/>
    public override PermissionDefinitionType Type
    {
        // Reports None rather than Profile, so checks that branch on Type can treat this
        // permission as requiring no granted profile.
        get
        {
            return PermissionDefinitionType.None;
        }
    }
}
