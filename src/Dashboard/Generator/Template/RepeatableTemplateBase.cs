namespace Lordetro.Em2s.Application.Dashboard.Generator.Template;

/// <summary>
/// Base class for structuring a template to allow repetition for chart or widget elements.
/// </summary>
public abstract class RepeatableTemplateBase : HideableTemplateBase
{
    /// <summary>
    /// Initializes a new instance of the RepeatableTemplateBase class.
    /// </summary>
    protected RepeatableTemplateBase()
    {
        // Starts empty so HasRepeatConfiguration is false until a repeat key is added.
        RepeatConfiguration = new Dictionary<string, object>();
    }

    /// <summary>
    /// When specified, this class will be repeated many times and the number of times is defined inside this 
    /// proprty value. For example, to define a repeat of 3 times, this value should be '{repeat-3}'.
    /// </summary>
    public IDictionary<string, object> RepeatConfiguration { get; init; }

    /// <summary>
    /// Gets a boolean indicating whether the current instance has a repeat configuration. 
    /// When this property returns true and calling code is optional then it is expected to build
    /// a list of items.
    /// </summary>
    public bool HasRepeatConfiguration => RepeatConfiguration?.Any() ?? false;
}
