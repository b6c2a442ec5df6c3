/*
 * Renders notification output from view data; one overload takes a template descriptor context,
 * the other a template object directly, both cancellable.
 */
using System.Threading.Tasks;
using System.Threading;
using Lordetro.Em2s.Application.Notification.Template;

namespace Lordetro.Em2s.Application.Notification;

public interface INotificationTemplateRenderer
{
    Task<NotificationRender> RenderAsync(object viewData, NotificationTemplateDescriptorContext templateDescriptor, CancellationToken cancellationToken = default);

    Task<NotificationRender> RenderAsync(object viewData, NotificationTemplate template, CancellationToken cancellationToken = default);
}
