/*
 * Records which translator type handles which hierarchy node type within a named hierarchy. The
 * generic subclass fills the base with typeof values, and its constraints tie each translator to a
 * node type it accepts. The hierarchy name is validated before any property is set.
 */
using FendaVia.Em2s;
using FendaVia.Em2s.Hierarchies;

namespace Lordetro.Em2s.Application.Web.API.Hierarchy;

internal class HierarchyNodeTranslatorRegistrationBase
{
    protected HierarchyNodeTranslatorRegistrationBase(Type hierarchyNodeType, Type translatorType, string hierarchyName)
    {
        ValidationHelper.IsNotNullOrWhiteSpace(hierarchyName, nameof(hierarchyName));
        HierarchyNodeType = hierarchyNodeType;
        TranslatorType = translatorType;
        HierarchyName = hierarchyName;
    }

    public string HierarchyName { get; }

    public Type HierarchyNodeType { get; }

    public Type TranslatorType { get; }
}

internal class HierarchyNodeTranslatorRegistration<THierarchyNode, TTranslator> : HierarchyNodeTranslatorRegistrationBase
    where THierarchyNode : HierarchyNode
    where TTranslator : HierarchyNodeTranslator<THierarchyNode>
{
    public HierarchyNodeTranslatorRegistration(string hierarchyName)
        : base(typeof(THierarchyNode), typeof(TTranslator), hierarchyName)
    {
    }
}
