/*
 * Holds a comment shown with a data sample: a message plus an optional reason id and reason text.
 */
namespace Lordetro.Em2s.Application.Web.API.Abstractions.TimeSeries;

public class DisplayDataSampleComments
{
    public DisplayDataSampleComments()
    {
        
    }
    
    private DisplayDataSampleComments(string message, string reasonId, string reasonText)
    {
        Message = message;
        ReasonId = reasonId;
        ReasonText = reasonText;
    }
    
    private DisplayDataSampleComments(string message)
        : this(message, string.Empty, string.Empty)
    {
    }
    
    public string ReasonId { get; set; }
    
    public string ReasonText { get; set; }

    public string Message { get; set; } 
    
    /// <summary>
    /// Sets only the message and leaves ReasonId and ReasonText as empty strings, not null.
    /// </summary>
    public static DisplayDataSampleComments From(string message) => new DisplayDataSampleComments(message);
}
