
namespace Lordetro.Em2s.Application.Reporting;

/// <summary>
/// Context data for PreviousData query sent for Specialization (the Ds Portion)
/// <para> This Context is a pre-digested portion of a parent <see cref="ReportContentQuery"/> and a related <see cref="FendaVia.Em2s.TimeSeries.InstantTimeSeriesQuery"/>
///  required after retreival for PreviousData.</para>
/// </summary>
public record UpdatePreviousDataQueryContext(ReportContentQuery DataSourceQuery
                         , FendaVia.Em2s.TimeSeries.InstantTimeSeriesQuery TimeSeriesRepositoryQueryToUpdate);

/// <summary>
/// Context data for Main data query sent for Specialization (the Ds Portion)
/// <para> This Context is a pre-digested portion of a parent <see cref="ReportContentQuery"/> and a related <see cref="FendaVia.Em2s.TimeSeries.IntervalTimeSeriesQuery"/>
///  required after retreival for MainData.</para>  
/// </summary>
public record UpdateMainDataQueryContext(ReportContentQuery DataSourceQuery
                         , FendaVia.Em2s.TimeSeries.IntervalTimeSeriesQuery TimeSeriesRepositoryQueryToUpdate);

/// <summary>
/// Context data for NextData query sent for Specialization (the Ds Portion)
/// <para> This Context is a pre-digested portion of a parent <see cref="ReportContentQuery"/> and a related <see cref="FendaVia.Em2s.TimeSeries.InstantTimeSeriesQuery"/>
///  required after retreival for NextData.</para> 
/// </summary>
public record UpdateGetNextDataQueryContext(ReportContentQuery DataSourceQuery
                         , FendaVia.Em2s.TimeSeries.InstantTimeSeriesQuery TimeSeriesRepositoryQueryToUpdate);

/// <summary>
/// Query parameters for a DataSource from Configuration Portion
/// <para> 
/// (for the related constructed portion see <see cref="UpdateMainDataQueryContext"/> , <see cref="UpdatePreviousDataQueryContext"/> , <see cref="UpdateGetNextDataQueryContext"/> )
/// </para>
/// </summary>
/// <param name="FromDate"> Query Bottom Period </param>
/// <param name="ToDate">  Query Top Period</param>
/// <param name="IncludePreviousData"> Optional Include Previous Data </param>
/// <param name="IncludeNextData"> Optional Include Next Data </param>
public record ReportContentQuery(DateTime FromDate
                         , DateTime ToDate
                         , bool IncludePreviousData
                         , bool IncludeNextData
                         , IReportDataFilter Filter = null);


/// <summary>
/// Query parameters for a DataFilterSource from Configuration Portion
/// </summary>
/// <param name="HierarchyName"> The name of the Hierarchy where Report is said to be </param>
/// <param name="Report"> The Report details </param>
public record ReportDataFilterQuery(string HierarchyName, IUserReportInfo Report);
