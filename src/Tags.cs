/*
 * A string collection of tags, with obsolete overloads that take an enum and store or look up its
 * name.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Lordetro.Em2s.Application;

public class Tags : Collection<string>
{
    public Tags()
    {
    }
        
    public Tags(Collection<string> list)
        : base(list)
    {
    }

    [Obsolete("Use regular string instead. There is no guarantee about key uniqueness between different enums.")]
    public new void Add(Enum tag)
    {
        // A null enum adds a null entry. Members with the same name in different enum types become
        // the same string.
        base.Add(tag?.ToString());
    }

    [Obsolete("Use regular string instead. There is no guarantee about key uniqueness between different enums.")]
    public new bool Contains(Enum tag)
    {
        return base.Contains(tag?.ToString());
    }
}
