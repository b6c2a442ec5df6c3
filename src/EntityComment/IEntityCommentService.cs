using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Lordetro.Em2s.Application.EntityComment;

/// <summary>
///     Service responsible for managing entity comments.
/// </summary>
public interface IEntityCommentService
{
    /// <summary>
    ///     Creates a new comment.
    /// </summary>
    /// <param name="comment"></param>
    /// <param name="hierarchyName"></param>
    /// <param name="cancellationToken"></param>
    /// <returns></returns>
    Task<EntityCommentModel> CreateAsync(EntityCommentModel comment, string hierarchyName, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    ///     Retrieves comments matching the specified criteria.
    /// </summary>
    /// <param name="criteria">Query criteria including pagination information.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>A paginated result containing matching comments.</returns>
    Task<EntityCommentsResultModel> GetCommentsAsync(EntityCommentCriteriaModel criteria, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    ///     Retrieves the comment categories.
    /// </summary>
    /// <returns>A collection containing comment categories.</returns>
    Task<IReadOnlyCollection<string>> GetCategoriesAsync();

    /// <summary>
    ///     Updates an existing comment.
    /// </summary>
    /// <param name="comment">Comment to update, including the comment identifier.</param>
    /// <param name="hierarchyName"></param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>Updated comment.</returns>
    Task<EntityCommentModel> UpdateAsync(EntityCommentModel comment, string hierarchyName, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    ///     Deletes a comment.
    /// </summary>
    /// <param name="commentId">Comment identifier.</param>
    /// <param name="hierarchyName"></param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns></returns>
    Task<EntityCommentModel> DeleteAsync(Guid commentId, string hierarchyName, CancellationToken cancellationToken = default(CancellationToken));

    /// <summary>
    /// Selects comments with the same criteria model that GetCommentsAsync takes, so a filter that
    /// widens a read also widens this delete. Unlike the single-comment delete, it takes no
    /// hierarchy name. The cancellation token has no default here, so every caller must pass one.
    /// The method returns a collection of comment models rather than a count.
    /// </summary>
    Task<IReadOnlyCollection<EntityCommentModel>> DeleteAllAsync(EntityCommentCriteriaModel criteria, CancellationToken cancellationToken);

    /// <summary>
    ///     Exports comment to the specified stream.
    /// </summary>
    /// <param name="stream">Target stream.</param>
    /// <param name="criteria">Export criteria.</param>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns></returns>
    Task<string> ExportCommentsAsync(Stream stream, EntityCommentExportCriteriaModel criteria, CancellationToken cancellationToken);
}
