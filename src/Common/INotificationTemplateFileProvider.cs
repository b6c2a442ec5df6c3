namespace Lordetro.Em2s.Application.Common;

/// <summary>
/// Gives the files of the notification templates a module registers.
/// </summary>
public interface INotificationTemplateFileProvider : ITemplateFileProvider
{
}
