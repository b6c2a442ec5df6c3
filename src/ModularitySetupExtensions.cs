/*
 * Startup helpers that read environment variables under a fixed prefix, register concrete types
 * derived from a given type with the configurator feature, and run callbacks depending on whether
 * a configured feature is enabled.
 */
using Microsoft.Extensions.Configuration;
using FendaVia.Em2s;
using FendaVia.Em2s.Runtime;
using Lordetro.Em2s.Application.Configurator;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Lordetro.Em2s.Application;

public static class ModularitySetupExtensions
{
    public static IConfigurationBuilder AddEm2sEnvironmentVariablePrefix(this IConfigurationBuilder configurationBuilder)
    {
        // AddEnvironmentVariables with a prefix loads only variables starting with it and strips
        // it from the key, so EM2S_Logging becomes the key Logging.
        return configurationBuilder.AddEnvironmentVariables(prefix: "EM2S_");
    }

    public static void RegisterInheritedObjects<TObjectType>(this RuntimeInitializationContext context,
        params Assembly[] assemblies)
    {
        ValidationHelper.IsNotNull(context, nameof(context));

        // The assembly that declares TObjectType is always scanned, and Distinct drops it if it is
        // also passed in.
        List<Assembly> objectAssemblies = new() { typeof(TObjectType).Assembly };
        objectAssemblies.AddRange(assemblies);

        // Interfaces count as abstract in reflection, so they are excluded, while TObjectType
        // itself is included when it is concrete. GetTypes throws ReflectionTypeLoadException if
        // any type in an assembly cannot be loaded.
        Type[] objects = objectAssemblies
            .Distinct()
            .SelectMany(a => a.GetTypes())
            .Where(t => typeof(TObjectType).IsAssignableFrom(t) && !t.IsAbstract)
            .ToArray();

        context.Features.Configurator(options => options.RegisterObjects(objects));
    }

    public static RuntimeInitializationContext IfFeatureIsEnabled(this RuntimeInitializationContext context, string feature, Action ifEnabled,
        Action? ifNotEnabled = null)
    {
        ValidationHelper.IsNotNullOrWhiteSpace(feature, nameof(feature));

        context.Configuration.IfFeatureIsEnabled(feature, ifEnabled, ifNotEnabled);

        return context;
    }
    
    public static RuntimeInitializationContext IfFeatureIsEnabled(this RuntimeInitializationContext context, Enum feature, Action ifEnabled,
        Action? ifNotEnabled = null)
    {
        // Enum.ToString gives the member name, so the feature is looked up by that name. A value
        // with no named member gives its number instead.
        return context.IfFeatureIsEnabled(feature.ToString(), ifEnabled, ifNotEnabled);
    }
}
