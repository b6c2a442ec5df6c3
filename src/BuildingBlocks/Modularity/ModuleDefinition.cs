using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s;
using FendaVia.Em2s.Runtime;

namespace Lordetro.Em2s.Application.BuildingBlocks.Modularity;

/// <summary>
/// A compositional unit module class instantiated by the μKernel.
/// </summary>
public class ModuleDefinition : ModuleInfo
{
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="name">The module name.</param>
    /// <param name="type">The <see cref="RuntimeModuleBase"/> type.</param>
    /// <exception cref="ArgumentException">name is null or white space.</exception>
    public ModuleDefinition(string name, Type type) : base(name)
    {
        // The type is not checked here. Instantiate rejects one that does not derive from
        // RuntimeModuleBase.
        Type = type;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="name">The module name.</param>
    /// <param name="instance">The <see cref="RuntimeModuleBase"/> instance.</param>
    /// <exception cref="ArgumentNullException"><paramref name="instance"/> is <see langword="null" />.</exception>
    /// <exception cref="ArgumentException">name is null or white space.</exception>
    public ModuleDefinition(string name, RuntimeModuleBase instance) : base(name)
    {
        ValidationHelper.IsNotNull(instance, nameof(instance));
        Instance = instance;
        // Type follows the instance's runtime type. Instantiate fails on such a definition because
        // Instance is already set.
        Type = instance.GetType();
    }

    /// <summary>
    /// Static helper method to create a <see cref="ModuleDefinition"/> for a module.
    /// </summary>
    /// <typeparam name="TModule">The module type.</typeparam>
    public static ModuleDefinition Create<TModule>() where TModule : RuntimeModuleBase
        => new ModuleDefinition(typeof(TModule).Name, typeof(TModule));

    /// <summary>
    /// The <see cref="RuntimeModuleBase"/> type- if this module represents a type.
    /// </summary>
    public Type Type { get; }

    /// <summary>
    /// The <see cref="RuntimeModuleBase"/> instance- if <see cref="ModuleDefinition"/> represents a module instance.
    /// </summary>
    public RuntimeModuleBase Instance { get; private set; }

    /// <summary>
    /// For some core module it is sometime necessary to force license ignoring.
    /// </summary>
    public bool IgnoreLicenseCheck { get; set; }

    /// <summary>
    /// Instantiates the `RuntimeModuleBase` object associated with the class type.
    /// </summary>
    /// <param name="serviceProvider">A service provider.</param>
    /// <exception cref="InvalidOperationException">The <see cref="Type"/> does not inherit <see cref="RuntimeModuleBase"/>.</exception>
    /// <exception cref="InvalidOperationException">The <see cref="Instance"/> has already been instantiated.</exception>
    public RuntimeModuleBase Instantiate(IServiceProvider serviceProvider = null)
    {
        // A definition is instantiated at most once. A second call, or a call on one built from an
        // instance, fails here.
        ValidationHelper.IsNull(Instance, nameof(Instance));

        if (!typeof(RuntimeModuleBase).IsAssignableFrom(Type))
        {
            throw new InvalidOperationException(
                "The module type " + Type.Name + " does not inherit from RuntimeModuleBase");
        }
        // Without a provider, the type needs a public parameterless constructor. With one,
        // constructor parameters are resolved from the provider.
        this.Instance = serviceProvider == null ? Activator.CreateInstance(Type) as RuntimeModuleBase :
            ActivatorUtilities.CreateInstance(serviceProvider, Type) as RuntimeModuleBase;

        return this.Instance;
    }

    /// <summary>
    /// To string.
    /// </summary>
    public override string ToString() => Name;
}
