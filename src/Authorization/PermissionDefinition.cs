/*
 * Defines the abstract base for permissions, each identified by a module-qualified Id and holding
 * a list of children of its own runtime type. Equality and hashing go through that Id, compared
 * case-insensitively under the invariant culture.
 */
using System.Collections.ObjectModel;
using FendaVia.Em2s;

namespace Lordetro.Em2s.Application.Authorization;

public abstract class PermissionDefinition : IEqualityComparer<PermissionDefinition>
{
    public static readonly PermissionDefinition NonePermission = new NonePermission();
    public abstract PermissionDefinitionType Type { get; }

    protected readonly string moduleName;

    protected readonly Collection<PermissionDefinition> childPermissions = new();

    protected PermissionDefinition(string moduleName, string name, LocalizableString displayName)
    {
        ValidationHelper.IsNotNullOrWhiteSpace(moduleName, nameof(moduleName));
        ValidationHelper.IsNotNullOrWhiteSpace(name, nameof(name));
        ValidationHelper.IsNotNull(displayName, nameof(displayName));

        this.moduleName = moduleName;
        Name = name;
        DisplayName = displayName;

        // Collection<T> wraps the protected list rather than copying it, so children added later
        // through AddChild appear here.
        ChildPermissions = new Collection<PermissionDefinition>(childPermissions);

        // For module "Orders" and name "Read", Id becomes "permission.Orders.Read".
        Id = $"permission.{this.moduleName}.{Name}";
    }

    public IReadOnlyCollection<PermissionDefinition> ChildPermissions { get; }

    public LocalizableString DisplayName { get; }

    public string Name { get; }

    public string Id { get; }

    public static bool operator ==(PermissionDefinition? current, PermissionDefinition? other)
    {
        if (current is null && other is null)
        {
            return true;
        }

        // When current is null but other is not, the result is false; otherwise the Id comparison
        // decides.
        return current?.Equals(other) ?? false;
    }

    public static bool operator !=(PermissionDefinition? current, PermissionDefinition? other)
    {
        return !(current == other);
    }

    internal PermissionDefinition AddChild(PermissionDefinition child)
    {
        // A child must be this instance's runtime type or a subclass of it, or it is rejected.
        if (!GetType().IsInstanceOfType(child))
        {
            throw new ArgumentException(
                $"Unsupported child permission type {child.GetType()}. Expected {GetType()}.");
        }

        childPermissions.Add(child);

        // Returns the child, not this parent, so a caller can keep adding children beneath it.
        return child;
    }

    /// <summary>
    /// A null other yields false, because the Id is never null.
    /// </summary>
    public bool Equals(PermissionDefinition? other)
        => Id.Equals(other?.Id, StringComparison.InvariantCultureIgnoreCase);

    public bool Equals(PermissionDefinition? x, PermissionDefinition? y)
    {
        if (x == null && y == null)
        {
            return true;
        }

        return x?.Equals(y) ?? false;
    }

    public int GetHashCode(PermissionDefinition obj)
    {
        // Uses the same comparer as Equals, so "Orders" and "orders" Ids hash alike.
        return StringComparer.InvariantCultureIgnoreCase.GetHashCode(obj.Id);
    }
}
