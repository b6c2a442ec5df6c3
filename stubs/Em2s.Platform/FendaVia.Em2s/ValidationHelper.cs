// Stand-in for a platform type: argument checks that throw as their names say. Only what this project calls.
namespace FendaVia.Em2s;

public static class ValidationHelper
{
    public static void IsNotNull(this object value, string name = null)
    {
        if (value == null) throw new ArgumentNullException(name ?? nameof(value));
    }

    public static void IsNull(object value, string name)
    {
        if (value != null) throw new InvalidOperationException($"{name} is already set.");
    }

    public static void IsNotNullOrWhiteSpace(string value, string name)
    {
        if (value == null) throw new ArgumentNullException(name);
        if (string.IsNullOrWhiteSpace(value)) throw new ArgumentException($"{name} cannot be empty or white space.", name);
    }

    public static void IsNotEmpty(string value, string name = null)
    {
        if (value == null) throw new ArgumentNullException(name ?? nameof(value));
        if (value.Length == 0) throw new ArgumentException($"{name ?? nameof(value)} cannot be empty.", name);
    }

    public static void IsValidId(Guid? id, string name)
    {
        if (id == null) throw new ArgumentNullException(name);
        if (id == Guid.Empty) throw new ArgumentException($"{name} is not a valid id.", name);
    }

    public static void IsUtcDateTime(DateTime value, string name)
    {
        if (value.Kind != DateTimeKind.Utc) throw new ArgumentException($"{name} must be a UTC date time.", name);
    }

    public static void HasNoMillisecond(DateTime value, string name)
    {
        if (value.Ticks % TimeSpan.TicksPerSecond != 0) throw new ArgumentException($"{name} must have no fraction of second.", name);
    }

    public static void IsGreaterThan<T>(T value, T limit, string name = null) where T : IComparable<T>
    {
        if (value.CompareTo(limit) <= 0) throw new ArgumentOutOfRangeException(name ?? nameof(value), value, $"Must be greater than {limit}.");
    }

    public static void IsTrue<TException>(bool condition, string message = null) where TException : Exception
    {
        if (!condition)
        {
            throw message == null
                ? (TException)Activator.CreateInstance(typeof(TException))
                : (TException)Activator.CreateInstance(typeof(TException), message);
        }
    }
}
