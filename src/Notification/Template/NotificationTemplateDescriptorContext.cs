/*
 * Notification template descriptor context that inherits all of its behavior from
 * TemplateDescriptorContextBase unchanged.
 */
using Microsoft.Extensions.FileProviders;
using System.Runtime.CompilerServices;

namespace Lordetro.Em2s.Application.Notification.Template;

public class NotificationTemplateDescriptorContext : TemplateDescriptorContextBase
{
}
