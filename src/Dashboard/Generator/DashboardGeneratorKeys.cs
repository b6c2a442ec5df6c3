namespace Lordetro.Em2s.Application.Dashboard.Generator;

public static class DashboardGeneratorKeys
{
    /// <summary>
    /// A key to grant access to a requested <see cref="IDashboardGenerator"/>.
    /// </summary>
    public const string TemplateGeneratorKey = "em2s.dashboard.template.generator";
}
