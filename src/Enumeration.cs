namespace Lordetro.Em2s.Application;

/// <summary>
/// Base of the class-style enumerations: a fixed set of named values declared as static fields of
/// the subclass. Two values are equal when they are of the same type and have the same number.
/// </summary>
public abstract class Enumeration : IComparable
{
    protected Enumeration(int value, string displayName)
    {
        ValidationHelper.IsNotNullOrWhiteSpace(displayName, nameof(displayName));
        Value = value;
        Name = displayName;
    }

    public int Value { get; }

    public string Name { get; }

    public override string ToString() => Name;

    public override bool Equals(object? obj) =>
        obj is Enumeration other && other.GetType() == GetType() && other.Value == Value;

    public override int GetHashCode() => HashCode.Combine(GetType(), Value);

    public int CompareTo(object? obj) => Value.CompareTo(((Enumeration)obj!).Value);
}
