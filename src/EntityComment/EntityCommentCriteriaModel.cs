/*
 * Holds query criteria for entity comments: optional time bounds, a hierarchy node, a filter,
 * index bounds and sorting.
 */
using System;
using System.Collections.Generic;

// ReSharper disable AccessToStaticMemberViaDerivedType

namespace Lordetro.Em2s.Application.EntityComment;

public record EntityCommentCriteriaModel
{
    public DateTime? StarTime { get; init; }

    public DateTime? EndTime { get; init; }

    public Guid HierarchyNodeId { get; init; }

    public string HierarchyName { get; init; }

    public EntityCommentFilterModel Filter { get; init; }

    public int StartIndex { get; init; }

    /// <summary>
    /// Nullable, unlike StartIndex, so it may be left unset.
    /// </summary>
    public int? EndIndex { get; init; }

    /// <summary>
    /// Settable after construction, like CommentIds; the other members are init-only.
    /// </summary>
    public EntityCommentSortCriteriaModel SortCriteria { get; set; }

    public IReadOnlyCollection<Guid> CommentIds { get; set; }
}
