/*
 * Looks up a notification template for a descriptor context; the nullable result means a lookup
 * can yield no template.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Lordetro.Em2s.Application.Notification.Template;

public interface INotificationTemplateProvider
{
    Task<NotificationTemplate?> GetNotificationTemplateAsync(
        NotificationTemplateDescriptorContext context,
        CancellationToken cancellationToken = default);
}
