/*
 * Base for template descriptor contexts that carry string attributes and render them as key=value
 * pairs joined by semicolons.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace Lordetro.Em2s.Application;

public abstract class TemplateDescriptorContextBase
{
    protected TemplateDescriptorContextBase()
    {
        this.Attributes = ImmutableDictionary<string, string>.Empty;
    }

    protected TemplateDescriptorContextBase(IReadOnlyDictionary<string, string> attributes)
    {
        // Keeps the given dictionary reference as it is, so later changes to a mutable dictionary
        // behind it show through.
        this.Attributes = attributes;
    }

    public IReadOnlyDictionary<string, string> Attributes { get; init; }

    public override string ToString()
    {
        // For attributes a=1 and b=2 this gives "a=1;b=2", in the dictionary's enumeration order.
        // No attributes give an empty string.
        return String.Join(";", this.Attributes.Select(x => x.Key + "=" + x.Value)
            .ToArray());
    }
}
