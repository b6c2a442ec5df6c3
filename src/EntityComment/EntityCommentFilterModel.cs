/*
 * Groups the filter values for a comment query: a keyword plus read-only collections of
 * categories, entity ids, creators and last authors.
 */
using System;
using System.Collections.Generic;

namespace Lordetro.Em2s.Application.EntityComment;

public record EntityCommentFilterModel
{
    public string Keyword { get; init; }
    
    public IReadOnlyCollection<string> Categories { get; init; }
    
    public IReadOnlyCollection<Guid> EntitiesIds { get; init; }
    
    public IReadOnlyCollection<string> Creators { get; init; }
    
    public IReadOnlyCollection<string> LastAuthors { get; init; }
}
