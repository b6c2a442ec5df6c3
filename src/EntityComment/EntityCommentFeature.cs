/*
 * Holds the entity comment feature name as a compile-time constant.
 */
namespace Lordetro.Em2s.Application.EntityComment;

public static class EntityCommentFeature
{
    public const string Name = "EntityComment";
}
