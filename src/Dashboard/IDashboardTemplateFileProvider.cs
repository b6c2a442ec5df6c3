namespace Lordetro.Em2s.Application.Dashboard;

/// <summary>
/// Gives the files of the dashboard templates a module registers.
/// </summary>
public interface IDashboardTemplateFileProvider : ITemplateFileProvider
{
}
