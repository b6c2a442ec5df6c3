namespace Lordetro.Em2s.Application.Web.API.Hierarchy;

/// <summary>
/// Represents a text criteria for filtering.
/// </summary>
public class TextCriteria
{
    /// <summary>
    /// Gets or sets the text.
    /// </summary>
    /// <value>
    /// The text.
    /// </value>
    public string? Text { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [match whole word].
    /// </summary>
    /// <value>
    /// <c>true</c> if [match whole word]; otherwise, <c>false</c>.
    /// </value>
    public bool MatchWholeWord { get; set; }
}
