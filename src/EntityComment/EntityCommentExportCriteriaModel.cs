// ReSharper disable AccessToStaticMemberViaDerivedType

namespace Lordetro.Em2s.Application.EntityComment;

/// <summary>
/// Reuses all comment criteria members and adds a settable export format.
/// </summary>
public record EntityCommentExportCriteriaModel : EntityCommentCriteriaModel
{
    public EntityCommentExportFormat Format { get; set; }
}
