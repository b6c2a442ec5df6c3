using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lordetro.Em2s.Application.MessageArea;

/// <summary>
///     Service responsible for managing notification messages.
/// </summary>
public interface IMessageAreaService
{
    /// <summary>
    ///     Creates a new notification.
    /// </summary>
    /// <param name="notification">Notification to create.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    Task<Guid> CreateNotificationAsync(SystemMessageAreaNotification notification, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    ///     Updates an existing notification
    /// </summary>
    /// <param name="notification">Notification to update, including the identifier .</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns></returns>
    Task UpdateNotificationAsync(SystemMessageAreaNotification notification, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    ///     Retrieves a collection of notifications matching the specified query.
    /// </summary>
    /// <param name="query">Notification query.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns></returns>
    Task<IReadOnlyCollection<SystemMessageAreaNotification>> GetNotificationsAsync(SystemMessageAreaNotificationQuery query, CancellationToken cancellationToken = default(CancellationToken));
}
