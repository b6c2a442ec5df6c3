/*
 * Base for data sources that read a scalar double time series identified by TimeSeriesId.
 * Subclasses supply the interval read, and the instant read is built on it by turning the instant
 * into a zero-length interval. LocateInHierarchy finds the series node in one of two ways. In
 * stateless configuration it loads the hierarchy from services; otherwise it searches the node
 * views the context already holds. GetTimeSeries uses it and requires the node to wrap a
 * ScalarTimeSeries.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using FendaVia.Em2s.FeatureExtensions;
using FendaVia.Em2s.Hierarchies;
using FendaVia.Em2s.TimeSeries;
using Lordetro.Em2s.Application.Hierarchy;

namespace Lordetro.Em2s.Application.TimeSeries;

public abstract class ScalarDataSource : DataSource, IReportTimeSeriesSource
{
    public Guid TimeSeriesId { get; set; }
    
    public bool IsReportTimeSeries => true;
    
    public virtual async Task<DoubleDataSampleInstant> GetDataAsync(IDataSourceContext context, DataSourceInstantQuery query, CancellationToken cancellationToken = default) 
    {
        // Both bounds are the same instant.
        var intervalQuery = new DataSourceIntervalQuery(query.Time, query.Time)
        {
            IncludeTags = query.IncludeTags,
            DataSamplesType = query.DataSamplesType,
            IsIgnored = query.IsIgnored,
        };
        
        var dataSamplesRange = await GetDataAsync(context, intervalQuery, cancellationToken);
        // Takes the first sample of the range, or the default value when the range is empty, with
        // the range's comments.
        return new DoubleDataSampleInstant(dataSamplesRange.TimeSeriesInformation, dataSamplesRange.Data.FirstOrDefault(), dataSamplesRange.Comments);
    }
    
    public abstract Task<DoubleDataSamplesRange> GetDataAsync(
        IDataSourceContext context,
        DataSourceIntervalQuery query,
        CancellationToken cancellationToken = default);

    public virtual HierarchyNodeView? LocateInHierarchy(IDataSourceInHierarchyContext context)
    {
        // Stateless mode builds a fresh view on every call instead of reusing the views held by
        // the context.
        if (context.GetService<IConfiguration>().IsStateless())
        {
            var hierarchyService = context.GetService<IHierarchyService>();
            var hierarchyViewFactory = context.GetService<IHierarchyViewFactory>();
            var hierarchyDefinition = hierarchyService.GetDefinition(context.HierarchyName);
            var hierarchyView = hierarchyViewFactory.Create(new HierarchyViewCreateOptions(hierarchyDefinition, null));
            return hierarchyService.GetNode(hierarchyDefinition, TimeSeriesId, hierarchyView);
        }
        else
        {
            // Here we consider that the hierarchynode view has been already resolved by the context.
            var dataSourceHierarchyNodeView = context.GetDataSourceHierarchyNodeView(this);
            // Find is tried first, and FindEntity only when Find returns null; both search from
            // the node chosen by GetDataSourceHierarchyNodeView.
            return dataSourceHierarchyNodeView.Find(TimeSeriesId) ?? dataSourceHierarchyNodeView.FindEntity(TimeSeriesId);
        }
    }
    
    protected ScalarTimeSeries? GetTimeSeries(IDataSourceInHierarchyContext context)
    {
        // A null node, a non-entity node or an entity of another type all fall through to the
        // exception.
        if (LocateInHierarchy(context)?.Node is EntityHierarchyNode entityHierarchyNode &&
            entityHierarchyNode.Entity is ScalarTimeSeries timeSeries)
        {
            return timeSeries;
        }

        // The message mentions the current node id only when the context has one.
        throw new InvalidOperationException(context.CurrentHierarchyNodeId.HasValue 
            ? $"The located hierarchy seems not belonging to HierarchyNode Id '{context.CurrentHierarchyNodeId}' or the node does not represents an Scalar Time Series node." 
            : "The located hierarchy node does not represents an Scalar Time Series node.");
    }
}
