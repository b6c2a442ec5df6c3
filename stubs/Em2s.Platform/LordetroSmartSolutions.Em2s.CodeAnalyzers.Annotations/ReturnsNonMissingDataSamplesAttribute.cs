// Stand-in for a code-analysis annotation: marks a method whose samples are never missing.
namespace LordetroSmartSolutions.Em2s.CodeAnalyzers.Annotations;

[AttributeUsage(AttributeTargets.Method)]
public sealed class ReturnsNonMissingDataSamplesAttribute : Attribute
{
}
