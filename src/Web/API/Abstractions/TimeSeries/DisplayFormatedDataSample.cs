/*
 * Wraps a formatted data sample for display and adds a validity status and a comment through
 * fluent methods that change this instance and return it.
 */
using FendaVia.Em2s.TimeSeries;

namespace Lordetro.Em2s.Application.Web.API.Abstractions.TimeSeries;

public class DisplayFormatedDataSample<TValue>
{
    public DisplayFormatedDataSample(FormattedDataSample<TValue> formattedData)
    {
        FormatedData = formattedData;
    }

    public DisplayFormatedDataSample()
    {
        
    }
    
    public FormattedDataSample<TValue> FormatedData { get;}
    
    /// <summary>
    /// True after the parameterless constructor or when a null sample was passed in.
    /// </summary>
    public bool IsEmpty => FormatedData == null;
    
    public DataSampleValidityStatus ValidityStatus { get; private set; }
    
    public DisplayDataSampleComments Comment { get; private set; }
    
    public DisplayFormatedDataSample<TValue> WithValidityStatus(Func<FormattedDataSample<TValue>, DataSampleValidityStatus> translateFunction)
    {
        ValidationHelper.IsNotNull(translateFunction, nameof(translateFunction));
        // On an empty sample the function is not called, and ValidityStatus keeps its default
        // value.
        if (!IsEmpty)
        {
            ValidityStatus = translateFunction.Invoke(FormatedData);
        }

        return this;
    }
    
    public DisplayFormatedDataSample<TValue> WithComment(DisplayDataSampleComments comment)
    {
        Comment = comment;

        return this;
    }
}
