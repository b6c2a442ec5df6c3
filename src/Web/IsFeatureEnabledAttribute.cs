/*
 * Attribute that tags a class with a feature name, kept in FeatureName.
 */
using System;

namespace Lordetro.Em2s.Application.Web;

[AttributeUsage(AttributeTargets.Class)]
public class IsFeatureEnabledAttribute : Attribute
{
    public IsFeatureEnabledAttribute(string featureName)
    {
        FeatureName = featureName;
    }

    public string FeatureName { get; }
}
