// Stand-in for platform types: the result of validating an object. Only what this project calls.
namespace FendaVia.Em2s;

public enum ObjectValidationErrorType
{
    Error
}

public class ObjectValidationError
{
    public ObjectValidationError(ObjectValidationErrorType type, string message)
    {
        Type = type;
        Message = message;
    }

    public ObjectValidationErrorType Type { get; }

    public string Message { get; }
}

public class ObjectValidationResults
{
    public ObjectValidationResults(object instance, ObjectValidationError[] errors)
    {
        ValidationHelper.IsNotNull(errors, nameof(errors));
        Instance = instance;
        Errors = errors;
    }

    /// <summary>The object validated.</summary>
    public object Instance { get; }

    public IReadOnlyList<ObjectValidationError> Errors { get; }
}
