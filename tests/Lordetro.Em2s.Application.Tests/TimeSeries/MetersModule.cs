/*
 * Configures a test module on the Em2s runtime and defines the small plug-in types it registers.
 * OnInitialize puts a fixed clock, a shared event list and a recording logger into the service
 * collection. It then uses context.Features to wire connectors, a message-bus handler, scheduled
 * and configured tasks, a computation, a binary repository, and user and dynamic report pieces. At
 * acquisition time MeterConnector writes hourly samples into each requested series and faults any
 * series named "Broken". DoubleOf derives one series from another. StepHandler appends every step
 * event to the singleton list, which tests resolve to read back what happened.
 */
using FendaVia.Em2s;
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.Hierarchies;
using FendaVia.Em2s.Runtime;
using FendaVia.Em2s.TimeSeries;
using FendaVia.Em2s.TimeSeries.DataSamples;
using Lordetro.Em2s.Application.BuildingBlocks.Modularity;
using Lordetro.Em2s.Application.DataConnector;
using Lordetro.Em2s.Application.MessageBus;
using Lordetro.Em2s.Application.Reporting;
using Lordetro.Em2s.Application.Reporting.Dynamic;
using Lordetro.Em2s.Application.Reporting.User;
using Lordetro.Em2s.Application.Scheduler;
using Lordetro.Em2s.Application.TimeSeries;
using Lordetro.Em2s.Bus;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Lordetro.Em2s.Application.Tests.TimeSeries;

using DataConnector = FendaVia.Em2s.DataConnector;

/// <summary>
/// A module acquiring meters through a data connector, scheduling tasks and computations, and
/// offering report data sources.
/// </summary>
public class MetersModule : ModuleBase
{
    /// <summary>
    /// The instant FixedTimeService reports as the current UTC time, at 12:00 on the hour; tests
    /// derive acquisition windows from it, e.g. a 10-day History starts exactly at Now minus 10
    /// days.
    /// </summary>
    public static readonly DateTime Now = new(2026, 3, 10, 12, 0, 0, DateTimeKind.Utc);

    protected override void OnInitialize(RuntimeInitializationContext context)
    {
        // Registered as an instance so every resolve of ITimeService returns the same frozen
        // clock, which makes acquisition windows and sample counts deterministic.
        context.Services.AddSingleton<ITimeService>(new FixedTimeService(Now));
        // One list shared across the container: StepHandler appends to it and tests resolve the
        // same instance to inspect the published step events.
        context.Services.AddSingleton<List<IAcquisitionStepCompleted>>();
        // A singleton, so a test can resolve the exact RecordingLogger whose Entries it asserts
        // on.
        context.Services.AddSingleton<RecordingLogger>();
        context.Services.AddSingleton<ILoggerProvider, RecordingLoggerProvider>();
        // Paired with RegisterTaskFactoryForDataConnector<ScadaConnector> below, so tasks for
        // ScadaConnector entities are built by ScadaTaskFactory.
        context.Services.AddSingleton<IDataConnectorTaskWorkflowFactory<ScadaConnector>, ScadaTaskFactory>();
        // Purge's task factory returns null and runs daily. ExportTask entities in the store
        // become configured tasks. "meters" is registered without an entity type, while
        // "meters-by-type" is bound to Meter.
        context.Features
            .DataConnectors(o => o.RegisterDataConnector<MeterConnector>().RegisterTaskFactoryForDataConnector<ScadaConnector>())
            .MessageBus(o => o.RegisterInternalEventHandler<StepHandler, IAcquisitionStepCompleted>())
            .Scheduler(o => o
                .RegisterTasks(t => t.RegisterTask(LocalizableString.FromString("Purge"), _ => null, new TaskScheduleOptions(TimeSpan.FromDays(1))))
                .RegisterConfiguredTasks<ExportTask>()
                .RegisterScheduledComputation<DoubleOf>())
            .TimeSeries(o => o.RegisterBinaryRepository<Money, MoneySerializer>())
            .UserReports(o => o
                .RegisterReportType<MonthlyReport>()
                .RegisterReportDataSource<MeterReportDataSource, MeterReportProvider>()
                .RegisterReportDataFilterProvider<ValidOnlyFilterProvider>())
            .DynamicReport(o => o
                .AddEntityTypeFilter<Meter>()
                .RegisterDataSourceFactory<MeterListFactory>("meters")
                .RegisterDataSourceFactory<MeterListFactory, Meter>("meters-by-type"));
    }
}

public class Meter : EntityBase;

public sealed class FixedTimeService(DateTime now) : ITimeService
{
    /// <summary>
    /// Ignores the real clock and returns the constructor value on every call.
    /// </summary>
    public DateTime GetCurrentUtcTime() => now;
}

/// <summary>Twice the samples of another series.</summary>
public class DoubleOf(ScalarTimeSeries source) : ComputeMethodBase<double>
{
    /// <summary>
    /// Reads the source over the same interval, waits on the result because Compute is synchronous,
    /// and keeps each time while doubling the value; e.g. a source value 13 at 13:00 becomes 26.
    /// </summary>
    protected override IEnumerable<DataSample<double>> Compute(TimeSeriesBase<double> timeSeries, DateTime startTime, DateTime endTime) =>
        source.GetDataSamplesAsync(new IntervalTimeSeriesQuery(startTime, endTime)).Result.Select(s => DataSample.Create(s.Time, s.Value * 2));
}

/// <summary>A compute method that always fails.</summary>
public class Failing : ComputeMethodBase<double>
{
    /// <summary>
    /// Lets tests check how a compute session reports a series whose computation throws.
    /// </summary>
    protected override IEnumerable<DataSample<double>> Compute(TimeSeriesBase<double> timeSeries, DateTime startTime, DateTime endTime) =>
        throw new InvalidOperationException("no input");
}

/// <summary>Reads one sample an hour (the hour as value) for each series asked; "Broken" fails.</summary>
public class MeterConnector : DataConnector
{
    /// <summary>
    /// One entry per Acquire call: the requested start, end and number of series, which tests use
    /// to check the step windows and the exclusion of faulted series.
    /// </summary>
    public List<(DateTime? Start, DateTime End, int Count)> Calls { get; } = new();

    public override DataConnectorAcquisitionResults Acquire(IExecutionContext context, DataConnectorAcquisitionOptions options)
    {
        Calls.Add((options.StartTime, options.EndTime, options.TimeSeriesSources.Count));
        var acquired = new List<DataConnectorAcquiredTimeSeries>();
        var faulted = new List<DataConnectorFaultedTimeSeries>();
        // Each source carries its own start and end, which may differ from the options' overall
        // window.
        foreach (var source in options.TimeSeriesSources)
        {
            // Matched by exact name; the faulted entry carries the exception, whose message tests
            // later look for in the log output.
            if (source.TimeSeries.Name == "Broken")
            {
                faulted.Add(new DataConnectorFaultedTimeSeries(source.TimeSeries, new IOException("meter {7} offline")));
                continue;
            }

            var samples = new List<DataSample<double>>();
            // Both ends are inclusive, so a 7-day window yields 7×24+1 = 169 samples and a 3-day
            // one 73; the value is the hour of day.
            for (var t = source.StartTime; t <= source.EndTime; t = t.AddHours(1))
            {
                samples.Add(DataSample.Create(t, (double)t.Hour));
            }

            ((ScalarTimeSeries)source.TimeSeries).AddDataSamples(samples);
            // Expects StartTime not after EndTime; otherwise the list stays empty and indexing the
            // first sample throws.
            acquired.Add(new DataConnectorAcquiredTimeSeries(source.TimeSeries, samples[0].Time, samples[^1].Time, samples.Count));
        }

        // Acquired and faulted series are returned separately; a faulted one gets no samples
        // written.
        return new DataConnectorAcquisitionResults(acquired.ToArray(), faulted.ToArray());
    }
}

/// <summary>A connector whose tasks a factory makes; it acquires nothing.</summary>
public class ScadaConnector : DataConnector
{
    /// <summary>
    /// Both result arrays are null; the connector exists only so a factory-built task can be
    /// scheduled for it.
    /// </summary>
    public override DataConnectorAcquisitionResults Acquire(IExecutionContext context, DataConnectorAcquisitionOptions options) => new(null, null);
}

public class ScadaTask(ScadaConnector connector) : BaseDataConnectorTask<ScadaConnector>(connector);

public class ScadaTaskFactory : IDataConnectorTaskWorkflowFactory<ScadaConnector>
{
    /// <summary>
    /// A new task per call, wrapping the given connector.
    /// </summary>
    public BaseDataConnectorTask<ScadaConnector> Create(ScadaConnector connector, ITaskWorkflowCreationContext context) => new ScadaTask(connector);
}

public class MeterSource : TimeSeriesSource, IDataConnectorTimeSeriesSource
{
    /// <summary>
    /// The connector this source is acquired through; a null one is what
    /// DataConnectorSourceWithoutConnectorValidator reports.
    /// </summary>
    public DataConnector DataConnector { get; set; }

    /// <summary>How far back from now the acquisition starts.</summary>
    public TimeSpan History { get; set; } = TimeSpan.FromDays(10);

    /// <summary>
    /// Subtracts History from now, so the default starts 10 days back; a negative History such as
    /// −2 days puts the start after now, which leaves nothing due yet.
    /// </summary>
    public DateTime GetAcquisitionStartTime(DateTime now) => now - History;
}

public class StepHandler(List<IAcquisitionStepCompleted> events) : IInternalEventHandler<IAcquisitionStepCompleted>
{
    public Task HandleAsync(IAcquisitionStepCompleted @event, CancellationToken cancellationToken)
    {
        // Events are kept in delivery order, one per acquisition step.
        events.Add(@event);
        return Task.CompletedTask;
    }
}

public class ExportTask : TaskBase
{
    /// <summary>
    /// Incremented by each Execute, so tests can tell whether and how often the scheduler ran the
    /// task.
    /// </summary>
    public int Runs { get; private set; }

    public override void Execute(ITaskExecutionContext context) => Runs++;
}

public record Money(decimal Amount);

/// <summary>A module's scalar data source reading its interval through a series' data source; keeps the query it is given.</summary>
public class RelayDataSource(ScalarTimeSeriesDataSource source) : ScalarDataSource
{
    /// <summary>
    /// The last query handed to GetDataAsync, kept so tests can see which flags reached the
    /// interval read.
    /// </summary>
    public DataSourceIntervalQuery Query { get; private set; }

    /// <summary>
    /// The assignment inside the argument stores the query and forwards that same instance to the
    /// wrapped series data source.
    /// </summary>
    public override Task<DoubleDataSamplesRange> GetDataAsync(IDataSourceContext context, DataSourceIntervalQuery query, CancellationToken cancellationToken = default) =>
        source.GetDataAsync(context, Query = query, cancellationToken);
}

public class MoneySerializer : IDataSampleValueBinarySerializer<Money>;

public class MonthlyReport : IReportType
{
    public string Id => "monthly";

    public LocalizableString DisplayName => LocalizableString.FromString("Monthly");
}

public class MeterReportDataSource : ReportDataSource
{
    /// <summary>
    /// Id of the series to describe and read; it is looked up both in the report's node view and in
    /// the entity store.
    /// </summary>
    public Guid TimeSeriesId { get; set; }
}

/// <summary>Describes a meter's series from its node and reads its samples through the query's filter.</summary>
public class MeterReportProvider(IEntityStore store) : ReportDataSourceContentProvider<MeterReportDataSource>
{
    protected override Task<ReportTimeSeriesDescription> GetDescriptionAsync(MeterReportDataSource dataSource, HierarchyNodeView reportNodeView, CancellationToken cancellationToken = default)
    {
        // Searches the report node's view by entity id; a null result means the series is not in
        // this hierarchy.
        var view = reportNodeView.FindEntity(dataSource.TimeSeriesId);
        // A missing node gives an error description whose Exists is false. Otherwise the node is
        // cast to EntityHierarchyNode and its entity to TimeSeriesBase to take the quantity.
        return Task.FromResult(view == null
            ? ReportTimeSeriesDescription.CreateErrorDescription()
            : ReportDataSourceHelper.CreateDefaultReportTimeSeriesDescription(view, ((TimeSeriesBase)((EntityHierarchyNode)view.Node).Entity).Quantity));
    }

    protected override async Task<IReadOnlyList<ReportTimeSeriesDataSample>> GetDataAsync(MeterReportDataSource dataSource, ReportContentQuery query, CancellationToken cancellationToken = default)
    {
        // The store entity is cast straight to ScalarTimeSeries.
        var timeSeries = (ScalarTimeSeries)store.TryGetEntity(dataSource.TimeSeriesId);
        var timeSeriesQuery = new IntervalTimeSeriesQuery(query.FromDate, query.ToDate);
        // Only filters implementing ITimeSeriesReportDataFilter may rewrite the query; any other
        // filter, or none, leaves the plain FromDate–ToDate interval.
        if (query.Filter is ITimeSeriesReportDataFilter filter)
        {
            timeSeriesQuery = filter.UpdateMainDataQuery(new UpdateMainDataQueryContext(query, timeSeriesQuery));
        }

        // Each series sample is converted to a report sample through an explicit cast, keeping the
        // series order.
        return (await timeSeries.GetDataSamplesAsync(timeSeriesQuery, cancellationToken)).Select(s => (ReportTimeSeriesDataSample)s).ToList();
    }
}

public class ValidOnlyFilter : TimeSeriesReportDataFilterBase
{
    public override IntervalTimeSeriesQuery UpdateMainDataQuery(UpdateMainDataQueryContext context)
    {
        // Changes the given query in place to ask only for valid samples and returns that same
        // instance.
        context.TimeSeriesRepositoryQueryToUpdate.IsValid = true;
        return context.TimeSeriesRepositoryQueryToUpdate;
    }
}

public class ValidOnlyFilterProvider : IReportDataFilterProvider
{
    /// <summary>
    /// Returns the single "valid" filter whatever the query asks for.
    /// </summary>
    public IReadOnlyCollection<IReportDataFilter> GetFilters(ReportDataFilterQuery query) =>
        new[] { new ValidOnlyFilter { Id = "valid", DisplayName = LocalizableString.FromString("Valid only") } };
}

public class MeterListFactory(IEntityStore store) : IDynamicReportDataSourceFactory
{
    /// <summary>
    /// Reads the store when called, so meters added after start still appear; the result is their
    /// names boxed as object.
    /// </summary>
    public Task<object> CreateAsync(DynamicReportGenerationParameters parameters, CancellationToken cancellationToken = default) =>
        Task.FromResult<object>(store.GetAll<Meter>().Select(m => m.Name).ToList());
}
