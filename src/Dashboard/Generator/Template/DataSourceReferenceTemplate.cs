namespace Lordetro.Em2s.Application.Dashboard.Generator.Template;

/// <summary>
/// Represents a reference template for a data source. This class is used to define configurations 
/// for elements on the dashboard, such as charts or widgets, specifying the data source reference to use. 
/// For example, a data source could point to yesterday's value of Site A.PV1.ActualVolume, or it could 
/// provide a forecast for the total quantity of Site B.
/// </summary>
public class DataSourceReferenceTemplate : HideableTemplateBase
{
    /// <summary>
    /// Gets or sets a boolean indicating whether the last known data sample should be extended to the end of the observation period.
    /// </summary>
    public bool ExtendLatestKnowDataSample { get; set; }
}
