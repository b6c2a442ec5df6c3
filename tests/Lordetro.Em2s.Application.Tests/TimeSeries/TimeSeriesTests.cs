/*
 * Tests the time-series layer against the MetersModule setup. It covers math helpers for
 * aggregation, integrals and simplification, and reads of observed, raw, forecast and best
 * samples. It also covers data sources with scaling, shifting and hierarchy context, compute
 * sessions, connector acquisition in steps, and the scheduler, serializer and report
 * registrations. Host tests either start TestHost at once, or build it, put entities in
 * InMemoryEntityStore and then call StartAsync, so that the tasks registered at start include
 * those entities. Seed and SeedAcquisition build the shared fixtures. Times are offsets from T0 or
 * from MetersModule.Now.
 */
using System.Text.Json;
using FendaVia.Em2s;
using FendaVia.Em2s.Configuration;
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.Hierarchies;
using FendaVia.Em2s.Runtime;
using FendaVia.Em2s.TimeSeries;
using FendaVia.Em2s.TimeSeries.DataSamples;
using FendaVia.Em2s.TimeSeries.ForecastData;
using Lordetro.Em2s.Application.BuildingBlocks.Json;
using Lordetro.Em2s.Application.BuildingBlocks.Modularity;
using Lordetro.Em2s.Application.Configurator;
using Lordetro.Em2s.Application.DataConnector;
using Lordetro.Em2s.Application.DataConnectors;
using Lordetro.Em2s.Application.Hierarchy;
using Lordetro.Em2s.Application.Reporting;
using Lordetro.Em2s.Application.Reporting.Dynamic;
using Lordetro.Em2s.Application.Reporting.User;
using Lordetro.Em2s.Application.Scheduler;
using Lordetro.Em2s.Application.TimeSeries;
using Lordetro.Em2s.Application.Web.API.Abstractions.Hierarchy;
using Lordetro.Em2s.Application.Web.API.Abstractions.TimeSeries;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using Xunit;
using static Lordetro.Em2s.Application.Tests.TimeSeries.MetersModule;

namespace Lordetro.Em2s.Application.Tests.TimeSeries;

public class TimeSeriesTests
{
    /// <summary>
    /// Base instant for fixtures that do not depend on the module clock; the JSON test expects it
    /// written as an ISO UTC string ending in Z.
    /// </summary>
    private static readonly DateTime T0 = new(2026, 3, 1, 10, 0, 0, DateTimeKind.Utc);

    [Fact]
    public void T1_aggregations_and_integrals_over_chosen_samples()
    {
        // Six samples 10 s apart at 0–50 s with values 1–6; 30 s periods over 0–60 s split them
        // into 1,2,3 and 4,5,6.
        var samples = Enumerable.Range(0, 6).Select(i => DataSample.Create(T0.AddSeconds(10 * i), i + 1.0)).ToArray();
        // Maps missing results to null so each function's output compares directly with a nullable
        // array.
        double?[] Aggregate(AggregationFunction f) =>
            ScalarMathMethods.AggregateDataSamples(f, TimeSpan.FromSeconds(30), samples, T0, T0.AddSeconds(60)).Select(d => d.IsMissing ? (double?)null : d.Value).ToArray();

        // Sums are 1+2+3 = 6 and 4+5+6 = 15; Avg and WeightedMean both give 2 and 5 because the
        // samples are evenly spaced.
        Assert.Equal(new double?[] { 6, 15 }, Aggregate(AggregationFunction.Sum));
        Assert.Equal(new double?[] { 2, 5 }, Aggregate(AggregationFunction.Avg));
        Assert.Equal(new double?[] { 1, 4 }, Aggregate(AggregationFunction.Min));
        Assert.Equal(new double?[] { 3, 6 }, Aggregate(AggregationFunction.Max));
        Assert.Equal(new double?[] { 2, 5 }, Aggregate(AggregationFunction.WeightedMean));
        // Integral is value times seconds: the mean 2 over 30 s gives 60 and 5 over 30 s gives
        // 150.
        Assert.Equal(new double?[] { 60, 150 }, Aggregate(AggregationFunction.Integral));
        // IncrementalSum yields one running total per input sample rather than one per period: 1,
        // 3, 6, 10, 15, 21.
        Assert.Equal(new double?[] { 1, 3, 6, 10, 15, 21 }, Aggregate(AggregationFunction.IncrementalSum));
        // The default order holds each value until the next sample and the last one until the end:
        // 2×10 s + 4×20 s = 100.
        Assert.Equal(100, ScalarMathMethods.Integral(T0, T0.AddSeconds(30), new[] { DataSample.Create(T0, 2.0), DataSample.Create(T0.AddSeconds(10), 4.0) }));
        // Trapezoidal order averages neighbouring values: (0+10)/2 × 10 s = 50.
        Assert.Equal(50, ScalarMathMethods.Integral(T0, T0.AddSeconds(10), new[] { DataSample.Create(T0, 0.0), DataSample.Create(T0.AddSeconds(10), 10.0) },
            TimeSpan.FromSeconds(10), ScalarMathMethodsIntegralOrder.Trapezis));
    }

    [Fact]
    public async Task T2_observed_forecast_best_and_raw_samples_are_read_from_a_series()
    {
        var series = new ScalarTimeSeries { Name = "Level" };
        // A User sample of 30 at 3 h whose Raw record keeps the acquired 3.5.
        var user = new DataSampleBuilder<double>(T0.AddHours(3), 30) { Status = DataSampleStatus.User };
        user.RecordByStatus.Add(new DataSampleRecord<double>(T0.AddHours(3), 3.5, DataSampleStatus.Raw));
        series.AddDataSamples(new[] { DataSample.Create(T0, 1.0), DataSample.Create(T0.AddHours(1), 2.0), DataSample.Create(T0.AddHours(2), 3.0), user.Build() });
        // A forecast issued at 2 h with values 30, 40 and 50 at hours 3 to 5.
        series.AddForecastDataSamples(new Forecast(T0.AddHours(2)), Enumerable.Range(3, 3).Select(h => DataSample.Create(T0.AddHours(h), h * 10.0)));
        // Every read uses 2.5 h as the forecast time; the flag adds the previous and next samples
        // outside the window.
        async Task<DataSample<double>[]> Read(DataSamplesType type, double from, double to, bool neighbours = false) =>
            await series.GetDataSamplesAsync(new TimeSeriesDataSamplesIntervalQuery(T0.AddHours(from), T0.AddHours(to), T0.AddHours(2.5))
                { DataType = type, IncludePreviousValue = neighbours, IncludeNextValue = neighbours });

        // The 0.5–1.5 h window holds only the 1 h sample, and the neighbours at 0 h and 2 h extend
        // it to 1, 2, 3.
        Assert.Equal(new[] { 1.0, 2, 3 }, (await Read(DataSamplesType.Observed, 0.5, 1.5, true)).Select(d => d.Value));
        // Raw returns the Raw record 3.5 in place of the User value 30 at 3 h.
        Assert.Equal(new[] { 1.0, 2, 3, 3.5 }, (await Read(DataSamplesType.Raw, 0, 3)).Select(d => d.Value));
        var forecast = await Read(DataSamplesType.Forecast, 3, 5);
        Assert.Equal(new[] { 30.0, 40, 50 }, forecast.Select(d => d.Value));
        // Each forecast sample carries the forecast it belongs to, here the one issued at 2 h.
        Assert.All(forecast, d => Assert.Equal(T0.AddHours(2), Assert.IsType<DataSampleWithForecast<double>>(d).Forecast.Time));
        // Best gives the observed 3 at 2 h followed by the forecast values 30, 40 and 50.
        Assert.Equal(new[] { 3.0, 30, 40, 50 }, (await Read(DataSamplesType.Best, 2, 5)).Select(d => d.Value));
        // An instant between samples, at 1.5 h, gets the preceding value 2.
        Assert.Equal(2, (await series.GetDataSampleAsync(new TimeSeriesDataSampleInstantQuery(T0.AddHours(1.5)))).Value);
        // A Raw read keeps the ignored samples, at an instant as over an interval.
        var ignored = new ScalarTimeSeries { Name = "Ignored" };
        // The second sample is flagged ignored, which a Raw read must still return.
        ignored.AddDataSamples(new[] { DataSample.Create(T0, 1.0), new DataSampleBuilder<double>(T0.AddSeconds(10), 7) { IsIgnored = true }.Build() });
        var raw = await ignored.GetDataSampleAsync(new TimeSeriesDataSampleInstantQuery(T0.AddSeconds(10)) { DataType = DataSamplesType.Raw });
        Assert.Equal((T0.AddSeconds(10), 7.0), (raw.Time, raw.Value));
    }

    [Fact]
    public async Task T3_data_source_aggregates_scales_and_shifts_samples_with_comments_and_hierarchy_info()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<MetersModule>());
        // Flow sits under Site > Meter 1 in the workspace hierarchy.
        var flow = Seed(app, out _);
        // Thirteen samples every 10 min with value i: 0–5 in hour 0, 6–11 in hour 1, and 12 at 2
        // h.
        flow.AddDataSamples(Enumerable.Range(0, 13).Select(i => DataSample.Create(T0.AddMinutes(10 * i), (double)i)));
        app.Services.GetRequiredService<InMemoryDataSamplesCommentManager>().Add(flow, new DataSampleComment(T0.AddHours(1.5), "pump stopped"));
        using var scope = app.Services.CreateScope();
        // Context at T0 + 3 h with no current node and no snapshot.
        var context = scope.ServiceProvider.GetRequiredService<DataSourceContextFactory>().Create(T0.AddHours(3), null, false);
        var source = new ScalarTimeSeriesDataSource(flow)
        {
            Aggregation = AggregationFunction.Avg, AggregationPeriod = TimeSpan.FromHours(1), DataScale = 2, DataOffset = 1, TimeShift = TimeSpan.FromHours(1)
        };

        // With a one-hour TimeShift the 1–3 h window reads source hours 0–2 and labels them an
        // hour later.
        var range = await source.GetDataAsync(context, new DataSourceIntervalQuery(T0.AddHours(1), T0.AddHours(3)));
        var instant = await source.GetDataAsync(context, new DataSourceInstantQuery(T0.AddMinutes(65)));

        // Hour 0 averages 2.5, giving 2.5×2+1 = 6; hour 1 averages 8.5, giving 8.5×2+1 = 18.
        Assert.Equal(new[] { (T0.AddHours(1), 6.0), (T0.AddHours(2), 18.0) }, range.Data.Select(d => (d.Time, d.Value)));
        // The comment at 1.5 h of source time is returned with the shifted range.
        Assert.Equal("pump stopped", Assert.Single(range.Comments).Message);
        var info = range.TimeSeriesInformation;
        // The path joins node names with " > ", and the unit is the quantity's display unit L/s
        // rather than its stored m3/h.
        Assert.Equal(("Flow", "Site > Meter 1", "Meter 1", "L/s"), (info.Name, info.Path, info.ParentName, info.DisplayUnit.Symbol));
        // 65 min lies in the period labelled 1 h, so the instant returns that period's 6.
        Assert.Equal((T0.AddHours(1), 6.0), (instant.Data.Time, instant.Data.Value));

        // A module's scalar data source reads an instant through its interval, with the ignored flag asked and the range's comments.
        var relay = new RelayDataSource(new ScalarTimeSeriesDataSource(flow));
        // Without aggregation the 1.5 h instant is the 90-minute sample, i = 9. The null IsIgnored
        // must reach the interval query that RelayDataSource records.
        var relayed = await relay.GetDataAsync(context, new DataSourceInstantQuery(T0.AddHours(1.5)) { IsIgnored = null });
        Assert.Null(relay.Query.IsIgnored);
        Assert.Equal((9.0, "pump stopped"), (relayed.Data.Value, Assert.Single(relayed.Comments).Message));
    }

    [Fact]
    public async Task T4_contexts_resolve_the_node_views_of_a_hierarchy()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<MetersModule>());
        var flow = Seed(app, out var meter);
        using var scope = app.Services.CreateScope();
        var factory = scope.ServiceProvider.GetRequiredService<DataSourceContextFactory>();

        // Context for the meter's node with a snapshot: current node Meter 1, root Site.
        var context = factory.Create(Now, meter.Id, true);
        // Context from a hierarchy name with no node, whose current node view is the root itself.
        var rootContext = factory.Create(null, DefaultHierarchyDefinitions.WorkspaceHierarchy);

        Assert.Equal(("Meter 1", "Site", true), ((string)context.CurrentHierarchyNodeView.Name, (string)context.RootHierarchyNodeView.Name, context.IsSnapshotTime));
        // LocateInHierarchy finds the Flow node under the context's hierarchy.
        Assert.Same(flow, ((EntityHierarchyNode)new ScalarTimeSeriesDataSource(flow).LocateInHierarchy(context).Node).Entity);
        Assert.Same(rootContext.RootHierarchyNodeView, rootContext.CurrentHierarchyNodeView);
        Assert.NotNull(context.GetService(typeof(IHierarchyService)));
        // An unknown node id, an unknown hierarchy name, and a time 5 ms off Now are each refused
        // with the exception shown.
        Assert.Throws<HierarchyNotFoundException>(() => factory.Create(Now, Guid.NewGuid(), false));
        Assert.Throws<HierarchyNotFoundException>(() => factory.Create(null, "Unknown"));
        Assert.Throws<ArgumentException>(() => factory.Create(Now.AddMilliseconds(5), null, false));
    }

    [Fact]
    public void T5_sample_helpers_map_validity_and_build_display_samples()
    {
        // Estimated quality still counts as valid; the second sample is flagged invalid and the
        // third is missing.
        var estimated = DataSampleHelper.CreateRaw(T0, 2.0, quality: DataSampleQuality.Estimated);
        var invalid = DataSampleHelper.CreateRaw(T0, 2.0, isValid: false);
        var missing = DataSampleHelper.CreateMissing<double>(T0);
        // Builds a User sample over a Raw record, so the helper can compare the new and previous
        // values and validity.
        DataSample<double> User(double value, bool isValid, double previous, bool previousIsValid)
        {
            var builder = new DataSampleBuilder<double>(T0, value) { Status = DataSampleStatus.User, IsValid = isValid };
            builder.RecordByStatus.Add(new DataSampleRecord<double>(T0, previous, DataSampleStatus.Raw, previousIsValid));
            return builder.Build();
        }

        // A missing sample and a null entry do not fail the check; an invalid sample does.
        Assert.True(DataSampleHelper.AllDataSamplesAreValid(estimated, missing, null));
        Assert.False(DataSampleHelper.AllDataSamplesAreValid(estimated, invalid));
        Assert.Equal((true, true, false), (missing.IsInvalidOrMissing(), invalid.IsInvalidOrMissing(), estimated.IsInvalidOrMissing()));
        // Combining estimated and invalid samples yields Estimated quality.
        Assert.Equal(DataSampleQuality.Estimated, DataSampleHelper.ComputeDefaultDataSampleQualityMethod(estimated, invalid));
        // Value changed from 4 to 5 gives ManuallyModified; the same value made invalid gives
        // ManuallyInvalidated; the same value made valid gives ManuallyValidated.
        Assert.Equal(DataSampleValidityStatus.ManuallyModified, User(5, true, 4, true).GetValidityStatus());
        Assert.Equal(DataSampleValidityStatus.ManuallyInvalidated, User(4, false, 4, true).GetValidityStatus());
        Assert.Equal(DataSampleValidityStatus.ManuallyValidated, User(4, true, 4, false).GetValidityStatus());
        // A Reconstructed sample with no User record reads as AutoCorrected.
        Assert.Equal(DataSampleValidityStatus.AutoCorrected, new DataSampleBuilder<double>(T0, 1) { Status = DataSampleStatus.Reconstructed }.Build().GetValidityStatus());
        // Status comes from the invalid sample; a comment built from text alone has an empty
        // ReasonId.
        var display = new DisplayFormatedDataSample<double>(new FormattedDataSample<double>(invalid, "2.0"))
            .WithValidityStatus(s => s.GetValidityStatus())
            .WithComment(DisplayDataSampleComments.From("sensor drift"));
        Assert.Equal((DataSampleValidityStatus.Invalid, "sensor drift", ""), (display.ValidityStatus, display.Comment.Message, display.Comment.ReasonId));
        // An empty display sample stays empty even with a selector that would throw, and no
        // exception escapes.
        Assert.True(new DisplayFormatedDataSample<double>().WithValidityStatus(_ => throw new InvalidOperationException()).IsEmpty);
    }

    [Fact]
    public void J2_formatted_samples_are_written_in_camel_case_with_a_null_value_when_missing()
    {
        // No naming policy is set, yet camelCase names are expected, so the converter writes the
        // property names itself.
        var options = new JsonSerializerOptions { Converters = { new FormattedDataSampleConverter<double>() } };

        var present = JsonSerializer.Serialize(new FormattedDataSample<double>(DataSample.Create(T0, 1.5), "1.5 m3"), options);
        // A missing sample with no formatted text must still serialise, with a null value.
        var missing = JsonSerializer.Serialize(new FormattedDataSample<double>(DataSample<double>.CreateMissing(T0), null), options);

        Assert.Contains("\"formattedValue\":\"1.5 m3\"", present);
        Assert.Contains("\"value\":1.5", present);
        Assert.Contains("\"time\":\"2026-03-01T10:00:00Z\"", present);
        Assert.Contains("\"value\":null", missing);
        Assert.Contains("\"isMissing\":true", missing);
        // The converter only writes; reading throws NotImplementedException.
        Assert.Throws<NotImplementedException>(() => JsonSerializer.Deserialize<FormattedDataSample<double>>("{}", options));
    }

    [Fact]
    public async Task T6_a_compute_session_merges_observed_intervals_and_flushes_forecasts_first()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<MetersModule>());
        var source = new ScalarTimeSeries { Name = "Flow" };
        // Source values equal the hour, 0 to 7.
        source.AddDataSamples(Enumerable.Range(0, 8).Select(h => DataSample.Create(T0.AddHours(h), (double)h)));
        var observed = new ScalarTimeSeries { Name = "Flow x2", ComputeMethod = new DoubleOf(source) };
        var forecasted = new ScalarTimeSeries { Name = "Flow x2 forecast", ComputeMethod = new DoubleOf(source) };

        // The session collects appended computations until Flush runs them.
        var session = new ServiceProviderExecutionContext(app.Services).StartComputeSession(NullLogger.Instance);
        // Two disjoint observed intervals for the same series: 1–2 h and 4–5 h.
        session.AppendObservedCompute(T0.AddHours(1), T0.AddHours(2), observed);
        session.AppendObservedCompute(T0.AddHours(4), T0.AddHours(5), observed);
        // Forecast work for 6–7 h issued at 5.5 h.
        session.AppendForecastCompute(T0.AddHours(6), T0.AddHours(7), T0.AddHours(5.5), forecasted);
        var results = session.Flush();

        // Forecast work is flushed first, and the two observed intervals form a single result for
        // one series.
        Assert.Equal(new[] { forecasted, observed }, results.Select(r => Assert.Single(r.ComputedTimeSeries)));
        // Values 2–10 are hours 1–5: the merged 1–5 h interval also fills hour 3, which neither
        // appended interval covered.
        Assert.Equal(new[] { 2.0, 4, 6, 8, 10 }, (await observed.GetDataSamplesAsync(new IntervalTimeSeriesQuery(T0, T0.AddHours(8)))).Select(s => s.Value));
        var forecast = await forecasted.GetForecastDataSamplesAsync(new TimeSeriesForecastDataIntervalQuery(T0.AddHours(5.5), new IntervalTimeSeriesQuery(T0, T0.AddHours(8))));
        // Hours 6 and 7 doubled give 12 and 14 under the 5.5 h forecast.
        Assert.Equal(new[] { 12.0, 14 }, forecast.DataSamples.Select(s => s.Value));
        // A second Flush has nothing pending and returns no results.
        Assert.Empty(session.Flush());
    }

    [Fact]
    public void T7_compute_dependencies_register_non_null_sources_or_disable_the_target()
    {
        // Records Register calls so the extension methods' choices can be checked.
        var dependencies = new RecordedDependencies();
        var flow = new ScalarTimeSeries { Name = "Flow" };
        var total = new ScalarTimeSeries { Name = "Total" };
        var orphan = new ScalarTimeSeries { Name = "Orphan" };

        // Nulls are dropped, so Register is called for total with flow as its only source.
        dependencies.RegisterNonNullTimeSeriesOrDisable(total, flow, null);
        // With every source null there is no Register call, and the target is disabled instead.
        dependencies.RegisterNonNullTimeSeriesOrDisable(orphan, null, null);
        // The strict variant refuses a null source with the message checked below.
        var error = Assert.Throws<InvalidOperationException>(() => dependencies.RegisterNonNullTimeSeries(orphan, (ScalarTimeSeries)null));

        var (target, sources) = Assert.Single(dependencies.Calls);
        Assert.Equal((total, flow), (target, Assert.Single(sources)));
        Assert.Equal((false, true), (total.IsDisabled, orphan.IsDisabled));
        Assert.Equal("At least one of Reference must be configured", error.Message);

        var created = new EntityReference<ScalarTimeSeries>();
        var method = new DoubleOf(flow);
        // The first call on an empty reference creates a series named "Doubled" with the method;
        // the next call leaves the configured one untouched.
        created.AssignComputeMethodIfNotConfigured("Doubled", method);
        created.AssignComputeMethodIfNotConfigured("Other", new Failing());
        // A series that already has a Source keeps a null ComputeMethod.
        var acquired = new EntityReference<ScalarTimeSeries> { Instance = new ScalarTimeSeries { Source = new MeterSource() } };
        acquired.AssignComputeMethodIfNotConfigured("Acquired", method);
        Assert.Equal(("Doubled", method), (created.Instance.Name, created.Instance.ComputeMethod));
        Assert.Null(acquired.Instance.ComputeMethod);

        // A real sample at T0 and a missing sample at 1 h.
        flow.AddDataSamples(new[] { DataSample.Create(T0, 1.0), DataSample<double>.CreateMissing(T0.AddHours(1)) });
        var inputs = new TimeSeriesInputsDataSamples();
        // GetNonMissingOrNull returns the T0 sample, and null for the missing sample or a null
        // series.
        Assert.Equal(1.0, inputs.GetNonMissingOrNull(flow, T0).Value);
        Assert.Null(inputs.GetNonMissingOrNull(flow, T0.AddHours(1)));
        Assert.Null(inputs.GetNonMissingOrNull<double>(null, T0));
    }

    [Fact]
    public async Task T8_a_connector_module_acquires_in_weekly_steps_computes_and_publishes_each_step()
    {
        // Built but not started, so the seeded connector is in the store when tasks are registered
        // at start.
        await using var app = TestHost.Build(null, ModuleDefinition.Create<MetersModule>());
        var (connector, _, doubled) = SeedAcquisition(app);
        await app.StartAsync();

        // The connector's task carries the connector's name.
        var task = Assert.Single(app.Services.GetRequiredService<TaskRegistrationContext>().Tasks, t => (string)t.Name == "Meters");
        // Runs the acquisition synchronously instead of waiting for the schedule.
        task.Run(new TaskExecutionContext(app.Services), app.Services);

        var events = app.Services.GetRequiredService<List<IAcquisitionStepCompleted>>();
        // A 10-day History splits into steps of at most 7 days: Now−10 d to Now−3 d, then Now−3 d
        // to Now.
        Assert.Equal(new[] { (Now.AddDays(-10), Now.AddDays(-3)), (Now.AddDays(-3), Now) }, connector.Calls.Select(c => (c.Start.Value, c.End)));
        // Hourly samples with inclusive ends: 7×24+1 = 169 and 3×24+1 = 73.
        Assert.Equal(new[] { 169, 73 }, events.Select(e => Assert.Single(e.AcquisitionResults.AcquiredTimeSeries).DataSampleCount));
        // Each step publishes an event, and each event's computation covers Doubled through its
        // registered dependency on Flow.
        Assert.All(events, e => Assert.Same(doubled, Assert.Single(Assert.Single(e.ComputationResults).ComputedTimeSeries)));
        var computed = await doubled.GetDataSamplesAsync(new IntervalTimeSeriesQuery(Now.AddDays(-10), Now));
        // 169+73−1 = 241 because Now−3 d is sampled in both steps. computed[1] is at 13:00, value
        // 13, doubled to 26.
        Assert.Equal((241, 26.0), (computed.Count, computed[1].Value));
        // Runs of one connector do not overlap, and the task is keyed by the connector's Id.
        Assert.Equal((false, connector.Id), (task.Options.AllowConcurrentExecution, task.Options.UniqueId));
    }

    [Fact]
    public async Task T9_scheduler_registers_tasks_configured_tasks_and_scheduled_computations()
    {
        await using var app = TestHost.Build(null, ModuleDefinition.Create<MetersModule>());
        // Only Export has a Scheduler; Manual is added without one.
        var scheduled = new ExportTask { Name = "Export", Scheduler = new TaskSchedule { Period = TimeSpan.FromMinutes(15) } };
        app.Services.GetRequiredService<InMemoryEntityStore>().Add(scheduled, new ExportTask { Name = "Manual" });
        await app.StartAsync();

        var tasks = app.Services.GetRequiredService<TaskRegistrationContext>().Tasks;
        // Index 1 is Export, after Purge; one manual run must be counted.
        tasks[1].Run(new TaskExecutionContext(app.Services), app.Services);

        // Manual, having no Scheduler, gets no task.
        Assert.Equal(new[] { "Purge", "Export" }, tasks.Select(t => (string)t.Name));
        Assert.Equal((TimeSpan.FromMinutes(15), false, scheduled.Id, 1), (tasks[1].Options.Period, tasks[1].Options.AllowConcurrentExecution, tasks[1].Options.UniqueId, scheduled.Runs));
        // The module's DoubleOf registration is the only scheduled computation.
        Assert.Equal(typeof(DoubleOf), Assert.Single(app.Services.GetServices<ScheduledComputationRegistration>()).Type);
        Assert.Contains(typeof(ExportTask), app.Services.GetRequiredService<RuntimeInitializationContext>().RegisteredObjects);
    }

    [Fact]
    public async Task T8_a_connector_set_to_acquire_when_the_version_starts_is_acquired_by_the_host_scheduler()
    {
        await using var app = TestHost.Build(null, ModuleDefinition.Create<MetersModule>());
        var (connector, _, _) = SeedAcquisition(app);
        // Added before start, so the host scheduler sees the setting at start.
        connector.AttachedProperties.Add(new DataConnectorStartupSettings { TriggerAcquisitionWhenVersionStart = true });

        await app.StartAsync();

        // The acquisition runs without a manual Run; two calls are the two weekly steps.
        Assert.True(await TestHost.EventuallyAsync(() => connector.Calls.Count == 2));
        // Together the two steps cover the whole span from the History start to Now.
        Assert.Equal((Now.AddDays(-10), Now), (connector.Calls[0].Start.Value, connector.Calls[^1].End));
    }

    [Fact]
    public async Task T9_a_configured_task_runs_on_its_period_once_the_version_starts()
    {
        await using var app = TestHost.Build(null, ModuleDefinition.Create<MetersModule>());
        // A 100 ms period, so two runs should follow shortly after start.
        var export = new ExportTask { Name = "Export", Scheduler = new TaskSchedule { Period = TimeSpan.FromMilliseconds(100) } };
        app.Services.GetRequiredService<InMemoryEntityStore>().Add(export);

        await app.StartAsync();

        Assert.True(await TestHost.EventuallyAsync(() => export.Runs >= 2));
    }

    [Fact]
    public async Task T10_binary_serializers_are_registered_per_value_type()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<MetersModule>());

        // The module's generic registration yields exactly one value-type and serializer pair.
        var registration = Assert.Single(app.Services.GetServices<BinaryTimeSeriesTypeSerializerRegistration>());

        Assert.IsType<MoneySerializer>(app.Services.GetRequiredService<IDataSampleValueBinarySerializer<Money>>());
        Assert.Equal((typeof(Money), typeof(MoneySerializer)), (registration.ValueType, registration.SerializerType));

        // The instance overload, used in a module defined inline, records the same pair.
        await using var byInstance = await TestHost.StartAsync(Hierarchy.SetupModule.Define(c => c.Features.TimeSeries(o => o.RegisterBinaryRepository(new MoneySerializer()))));
        registration = Assert.Single(byInstance.Services.GetServices<BinaryTimeSeriesTypeSerializerRegistration>());
        Assert.Equal((typeof(Money), typeof(MoneySerializer)), (registration.ValueType, registration.SerializerType));
    }

    [Fact]
    public async Task T11_a_report_data_source_describes_its_series_and_reads_filtered_samples()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<MetersModule>());
        var flow = Seed(app, out _);
        // An edited sample of 5 at 2 h over a Raw record of 4.
        var edited = new DataSampleBuilder<double>(T0.AddHours(2), 5) { Status = DataSampleStatus.User };
        edited.RecordByStatus.Add(new DataSampleRecord<double>(T0.AddHours(2), 4, DataSampleStatus.Raw));
        // The samples are a valid 1 at 0 h, an invalid 2 at 1 h, and the edited 5 at 2 h.
        flow.AddDataSamples(new[] { DataSample.Create(T0, 1.0), DataSample.Create(T0.AddHours(1), 2.0).WithValidity(false), edited.Build() });
        var hierarchy = app.Services.GetRequiredService<IHierarchyService>();
        var root = hierarchy.GetRootNode(hierarchy.GetDefinition(DefaultHierarchyDefinitions.WorkspaceHierarchy), null);
        var dataSource = new MeterReportDataSource { Id = "flow", TimeSeriesId = flow.Id };
        // Resolved by its data-source type and used through the non-generic interface.
        IReportDataSourceContentProvider provider = app.Services.GetRequiredService<ReportDataSourceContentProvider<MeterReportDataSource>>();
        // The module's only filter provider returns only the "valid" filter.
        var filter = Assert.Single(Assert.Single(app.Services.GetServices<IReportDataFilterProvider>()).GetFilters(new ReportDataFilterQuery("WorkspaceHierarchy", null)));

        var description = await provider.GetDescriptionAsync(dataSource, root);
        var all = await provider.GetDataAsync(dataSource, new ReportContentQuery(T0, T0.AddHours(2), false, false));
        var valid = await provider.GetDataAsync(dataSource, new ReportContentQuery(T0, T0.AddHours(2), false, false, filter));

        // This path joins names with a backslash, unlike the " > " of data-source info; display
        // unit and decimal places come from the quantity.
        Assert.Equal(("Flow", "Inlet flow", "Site\\Meter 1", "L/s", 1, flow.Quantity.Id.ToString()),
            (description.Name, description.Description, description.Path, description.UnitSymbol, description.DecimalPlaces, description.QuantityId));
        Assert.Equal(("Meter 1", "Meter"), (description.Parent.Name, (string)description.Parent.TypeName));
        // Statuses for the unfiltered read: plain, invalid, and user-edited over a different raw
        // value.
        Assert.Equal(new[] { DataSampleValidityStatus.Valid, DataSampleValidityStatus.Invalid, DataSampleValidityStatus.ManuallyModified }, all.Select(s => s.ValidityStatus));
        // ValidOnlyFilter sets IsValid on the query, so the invalid 1 h sample is dropped, leaving
        // 1 and 5.
        Assert.Equal(new[] { 1.0, 5 }, valid.Select(s => s.Value));
        Assert.Equal("monthly", Assert.Single(app.Services.GetServices<IReportType>()).Id);
        Assert.Contains(app.Services.GetServices<Em2sDataSourceRegistration>(), r => r.Type == typeof(MeterReportDataSource));
        // An id absent from the hierarchy yields the error description, which does not exist.
        Assert.False((await provider.GetDescriptionAsync(new MeterReportDataSource { TimeSeriesId = Guid.NewGuid() }, root)).Exists);
    }

    [Fact]
    public async Task T12_dynamic_report_factories_and_entity_type_filters_are_configured()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<MetersModule>());
        // Added after start; the factory reads the store when it is called.
        app.Services.GetRequiredService<InMemoryEntityStore>().Add(new Meter { Name = "Meter 1" });

        var factories = app.Services.GetRequiredService<IOptions<DynamicReportDataSourceFactoryOptions>>().Value.Registrations;
        var filters = app.Services.GetRequiredService<IOptions<DynamicReportEntityTypeFilterOptions>>().Value.EntityTypes;
        var factory = (IDynamicReportDataSourceFactory)app.Services.GetRequiredService(factories["meters"].FactoryType);

        // "meters", registered without an entity type, defaults to IEntityBase.
        Assert.Equal((typeof(IEntityBase), typeof(MeterListFactory), typeof(Meter)), (factories["meters"].EntityType, factories["meters"].FactoryType, factories["meters-by-type"].EntityType));
        Assert.Equal(typeof(Meter), Assert.Single(filters).EntityType);
        Assert.Equal(new[] { "Meter 1" }, (IEnumerable<string>)await factory.CreateAsync(new DynamicReportGenerationParameters()));
    }

    [Fact]
    public void Integrals_stop_at_the_end_time_in_both_orders()
    {
        // Value 1 at 0, 10, 20 and 28 s, so no gap exceeds 10 s.
        var ones = new[] { 0, 10, 20, 28 }.Select(s => DataSample.Create(T0.AddSeconds(s), 1.0)).ToArray();
        double? Integral(int from, int to, ScalarMathMethodsIntegralOrder order) =>
            ScalarMathMethods.Integral(T0.AddSeconds(from), T0.AddSeconds(to), ones, TimeSpan.FromSeconds(10), order);

        // Over 0–25 s both orders give 1×25 = 25: the integral stops at the end time, not at the
        // last sample.
        Assert.Equal((25, 25), (Integral(0, 25, ScalarMathMethodsIntegralOrder.Trapezis), Integral(0, 25, ScalarMathMethodsIntegralOrder.Rectangle)));
        // Over 5–25 s both orders give 20.
        Assert.Equal((20, 20), (Integral(5, 25, ScalarMathMethodsIntegralOrder.Trapezis), Integral(5, 25, ScalarMathMethodsIntegralOrder.Rectangle)));
        // A start before the first sample gives null.
        Assert.Null(ScalarMathMethods.Integral(T0.AddSeconds(-5), T0.AddSeconds(25), ones));
    }

    [Fact]
    public async Task Aggregation_flags_invalid_and_empty_periods_and_a_zero_period_leaves_samples_raw()
    {
        // A 1 at 0 s, an invalid 2 at 10 s, and a 3 at 70 s.
        var samples = new[] { DataSample.Create(T0, 1.0), DataSample.Create(T0.AddSeconds(10), 2.0).WithValidity(false), DataSample.Create(T0.AddSeconds(70), 3.0) };
        var sums = ScalarMathMethods.AggregateDataSamples(AggregationFunction.Sum, TimeSpan.FromSeconds(30), samples, T0, T0.AddSeconds(90));

        // 0–30 s holds 1 and the invalid 2, so it is present but invalid; 30–60 s is empty and
        // missing; 60–90 s is valid.
        Assert.Equal(new[] { (false, false), (true, false), (false, true) }, sums.Select(s => (s.IsMissing, s.IsValid)));
        // The first sum, 1+2 = 3, includes the invalid value.
        Assert.Equal((3, 3), (sums[0].Value, sums[2].Value));
        // The math helper refuses a zero period.
        Assert.Throws<NotSupportedException>(() => ScalarMathMethods.AggregateDataSamples(AggregationFunction.Sum, TimeSpan.Zero, samples, T0, T0.AddSeconds(90)));

        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<MetersModule>());
        var flow = Seed(app, out _);
        flow.AddDataSamples(samples);
        using var scope = app.Services.CreateScope();
        var context = scope.ServiceProvider.GetRequiredService<DataSourceContextFactory>().Create(T0.AddHours(1), null, false);
        // The data source with a zero period must not call that helper's aggregation, since its
        // samples come back raw.
        var source = new ScalarTimeSeriesDataSource(flow) { Aggregation = AggregationFunction.Sum, AggregationPeriod = TimeSpan.Zero };
        var range = await source.GetDataAsync(context, new DataSourceIntervalQuery(T0, T0.AddSeconds(90)));
        Assert.Equal(new[] { 1.0, 2, 3 }, range.Data.Select(d => d.Value));
    }

    [Fact]
    public void Simplification_keeps_points_in_time_order_around_a_bad_value()
    {
        // 41 samples 1 s apart with values s mod 3, except 9 at 2 s; the sample at 5 s is invalid.
        var samples = Enumerable.Range(0, 41)
            .Select(s => DataSample.Create(T0.AddSeconds(s), s == 2 ? 9.0 : s % 3).WithValidity(s != 5))
            .ToArray();

        var simplified = DataSampleHelper.SimplifyDataSample(T0, T0.AddSeconds(40), samples, 4);

        // Fewer points, in time order, keeping exactly the one invalid sample and ending at 40 s.
        Assert.True(simplified.Length < samples.Length);
        Assert.Equal(simplified.Select(s => s.Time).OrderBy(t => t), simplified.Select(s => s.Time));
        Assert.Single(simplified, s => !s.IsValid);
        Assert.Equal(T0.AddSeconds(40), simplified[^1].Time);

        // The last time range keeps its min and max.
        var peakNearTheEnd = Enumerable.Range(0, 3000).Select(s => DataSample.Create(T0.AddSeconds(s), s == 2998 ? 1000.0 : s % 5)).ToArray();
        // The default overload must keep the peak of 1000 at 2998 s, which lies in the last range.
        Assert.Contains(DataSampleHelper.SimplifyDataSample(T0, T0.AddSeconds(2999), peakNearTheEnd), s => s.Value == 1000);

        // A time range holding a single sample adds it once.
        var single = new[] { DataSample.Create(T0, 5.0), DataSample.Create(T0.AddSeconds(2), 5.0), DataSample.Create(T0.AddSeconds(20), 7.0) };
        // Times 0, 2 and 20 s each appear once.
        Assert.Equal(new[] { 0, 2, 20.0 }, DataSampleHelper.SimplifyDataSample(T0, T0.AddSeconds(30), single, 3).Select(s => (s.Time - T0).TotalSeconds));
    }

    [Fact]
    public async Task Compute_session_splits_samples_at_the_forecast_time_and_reports_failing_series()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<MetersModule>());
        var source = new ScalarTimeSeries { Name = "Flow" };
        source.AddDataSamples(Enumerable.Range(0, 8).Select(h => DataSample.Create(T0.AddHours(h), (double)h)));
        var doubled = new ScalarTimeSeries { Name = "Flow x2", ComputeMethod = new DoubleOf(source) };
        var failing = new ScalarTimeSeries { Name = "Bad", ComputeMethod = new Failing() };
        var logger = new RecordingLogger();

        ComputeResults[] results;
        // Disposed by using once the results are taken.
        using (var session = new ServiceProviderExecutionContext(app.Services).StartComputeSession(logger, true))
        {
            // Samples at hours 0–7 split at 5 h: hours 0–5 as observed, hours 5 onward as
            // forecast.
            session.AppendObservedAndForecastCompute(source.GetDataSamplesAsync(new IntervalTimeSeriesQuery(T0, T0.AddHours(8))).Result, T0.AddHours(5), doubled);
            session.AppendObservedCompute(T0, T0.AddHours(1), failing);
            results = session.Flush();
        }

        var forecast = await doubled.GetForecastDataSamplesAsync(new TimeSeriesForecastDataIntervalQuery(T0.AddHours(5), new IntervalTimeSeriesQuery(T0, T0.AddHours(8))));
        // Forecast hours 5, 6 and 7 doubled give 10, 12 and 14.
        Assert.Equal(new[] { 10.0, 12, 14 }, forecast.DataSamples.Select(s => s.Value));
        // Observed hours 0–5 give 0–10, so 5 h appears in both observed and forecast data.
        Assert.Equal(new[] { 0.0, 2, 4, 6, 8, 10 }, (await doubled.GetDataSamplesAsync(new IntervalTimeSeriesQuery(T0, T0.AddHours(8)))).Select(s => s.Value));
        // Results follow append order here: Doubled succeeds, Bad fails.
        Assert.Equal((true, false), (results[0].IsSucceeded, results[1].IsSucceeded));
        Assert.Equal("Bad", Assert.Single(results[1].FaultedTimeSeries).Name);
        // The failure count is logged at Error level.
        Assert.Contains(logger.Entries, e => e.Level == LogLevel.Error && e.Message == "1 time series failed to be computed");
        Assert.Contains(logger.Entries, e => e.Message.Contains("DeletePreviousDataSamples=True"));
    }

    [Fact]
    public async Task Acquisition_logs_each_step_and_skips_a_failed_series_in_later_steps()
    {
        // Trace level so that the per-step messages reach RecordingLogger.
        var settings = new Dictionary<string, string> { ["Logging:LogLevel:Default"] = "Trace" };
        await using var app = TestHost.Build(settings, ModuleDefinition.Create<MetersModule>());
        var (connector, flow, _) = SeedAcquisition(app);
        // Same connector; MeterConnector faults this series by its name.
        var broken = new ScalarTimeSeries { Name = "Broken", Source = new MeterSource { DataConnector = connector } };
        app.Services.GetRequiredService<InMemoryEntityStore>().Add(broken);
        await app.StartAsync();

        var task = Assert.Single(app.Services.GetRequiredService<TaskRegistrationContext>().Tasks, t => (string)t.Name == "Meters");
        task.Run(new TaskExecutionContext(app.Services), app.Services);

        var log = app.Services.GetRequiredService<RecordingLogger>().Entries;
        // Two series in the first step, one in the second, because Broken is excluded after
        // faulting.
        Assert.Equal(new[] { 2, 1 }, connector.Calls.Select(c => c.Count));
        Assert.Contains(log, e => e.Message == $"Start of 'Meters' ({connector.Id}) data acquisition");
        // Each fault is a Warning carrying the exception's message.
        Assert.Contains(log, e => e.Level == LogLevel.Warning && e.Message.StartsWith($"'Meters' ({connector.Id}) time series 1 warning:") && e.Message.Contains("meter {7} offline"));
        Assert.Contains(log, e => e.Message.StartsWith($"'Broken' ({broken.Id}) time series are excluded"));
        // The first step's summary ends with Flow's count of 169 under the connector's name.
        Assert.Contains(log, e => e.Message.StartsWith("Partial data acquisition '1' (2) done. Measurement counts by time series:") && e.Message.EndsWith("Meters > Flow: 169"));
        Assert.Contains(log, e => e.Level == LogLevel.Warning && e.Message.StartsWith($"End of 'Meters' ({connector.Id}) partial data acquisition"));
        // Flow still gets all 241 samples despite the faulted series.
        Assert.Equal(241, (await flow.GetDataSamplesAsync(new IntervalTimeSeriesQuery(Now.AddDays(-10), Now))).Count);
    }

    [Fact]
    public async Task Acquisition_with_no_series_due_yet_asks_the_connector_nothing()
    {
        await using var app = TestHost.Build(null, ModuleDefinition.Create<MetersModule>());
        var connector = new MeterConnector { Name = "Meters", Scheduler = new TaskSchedule() };
        // A History of −2 days starts acquisition 2 days after Now, so nothing is due.
        var ahead = new ScalarTimeSeries { Name = "Ahead", Source = new MeterSource { DataConnector = connector, History = TimeSpan.FromDays(-2) } };
        app.Services.GetRequiredService<InMemoryEntityStore>().Add(connector, ahead);
        await app.StartAsync();

        var task = Assert.Single(app.Services.GetRequiredService<TaskRegistrationContext>().Tasks, t => (string)t.Name == "Meters");
        task.Run(new TaskExecutionContext(app.Services), app.Services);

        // With no series due, the connector is never called and no step event is published.
        Assert.Empty(connector.Calls);
        Assert.Empty(app.Services.GetRequiredService<List<IAcquisitionStepCompleted>>());
    }

    [Fact]
    public async Task Connector_tasks_come_from_a_registered_factory_even_when_default_scheduling_is_off()
    {
        // Turns off the default per-connector tasks.
        var settings = new Dictionary<string, string> { ["Em2s:AcquisitionOptions:DisableDefaultConnectorTasksScheduling"] = "true" };
        await using var app = TestHost.Build(settings, ModuleDefinition.Create<MetersModule>());
        var scada = new ScadaConnector { Name = "Scada", Scheduler = new TaskSchedule(), AttachedProperties = new() { new DataConnectorStartupSettings { TriggerAcquisitionWhenVersionStart = true } } };
        app.Services.GetRequiredService<InMemoryEntityStore>().Add(scada, new MeterConnector { Name = "Meters", Scheduler = new TaskSchedule() });
        await app.StartAsync();

        // Apart from Purge only the Scada task exists: with defaults off, MeterConnector gets
        // none.
        var task = Assert.Single(app.Services.GetRequiredService<TaskRegistrationContext>().Tasks, t => (string)t.Name != "Purge");

        // RunImmediatelyAfterStartup comes from the connector's startup setting.
        Assert.Equal(("Scada", true, scada.Id), ((string)task.Name, task.Options.RunImmediatelyAfterStartup, task.Options.UniqueId));
        // The task's factory goes through ScadaTaskFactory.
        Assert.IsType<ScadaTask>(task.Factory(new TaskWorkflowCreationContext(app.Services)));
    }

    [Fact]
    public void Connector_source_validator_reports_series_whose_source_has_no_connector()
    {
        // A bare context without a host; the validator is resolved from the services it fills.
        var services = new ServiceCollection();
        var context = new RuntimeInitializationContext(services, new ConfigurationBuilder().Build());
        context.Features.Configurator(o => o.RegisterConfigurationVersionValidator<DataConnectorSourceWithoutConnectorValidator<MeterSource>>());
        var store = new InMemoryEntityStore();
        store.Add(new ScalarTimeSeries { Name = "Orphan", Source = new MeterSource() }, new ScalarTimeSeries { Name = "Ok", Source = new MeterSource { DataConnector = new MeterConnector() } });
        var validation = new ValidationContext(store);

        Assert.Single(services.BuildServiceProvider().GetServices<IConfigurationVersionValidator>()).Validate(validation);

        // Only Orphan is reported; Ok has a connector.
        Assert.Equal("DataConnectorSource Orphan data connector has a null connector", Assert.Single(validation.Errors));
    }

    [Fact]
    public void Registrations_refuse_the_same_report_type_filter_provider_and_scheduled_computation_twice()
    {
        var context = new RuntimeInitializationContext(new ServiceCollection(), new ConfigurationBuilder().Build());
        context.Features
            .UserReports(o => o.RegisterReportType<MonthlyReport>().RegisterReportDataFilterProvider<ValidOnlyFilterProvider>())
            .Scheduler(o => o.RegisterScheduledComputation<DoubleOf>());

        // A second registration of the same report type, filter provider or computation throws. A
        // type that is not a task is refused as a configured task.
        Assert.Throws<MultipleRegistrationNotAllowedException>(() => context.Features.UserReports(o => o.RegisterReportType<MonthlyReport>()));
        Assert.Throws<MultipleRegistrationNotAllowedException>(() => context.Features.UserReports(o => o.RegisterReportDataFilterProvider<ValidOnlyFilterProvider>()));
        Assert.Throws<InvalidOperationException>(() => context.Features.Scheduler(o => o.RegisterScheduledComputation<DoubleOf>()));
        Assert.Throws<ArgumentException>(() => context.Features.Scheduler(o => o.RegisterConfiguredTasks(typeof(Meter))));
    }

    /// <summary>A meter with its flow series in the workspace hierarchy: Site > Meter 1 > Flow.</summary>
    private static ScalarTimeSeries Seed(WebApplication app, out Meter meter)
    {
        // Stored in m3/h but displayed in L/s with one decimal, which descriptions and data-source
        // info report.
        var quantity = new Quantity
        {
            Name = "Flow", Unit = new Unit { Symbol = "m3/h" }, DisplayConfiguration = new QuantityDisplayConfiguration { DisplayUnit = new Unit { Symbol = "L/s" }, DecimalPlaces = 1 }
        };
        meter = new Meter { Name = "Meter 1" };
        var flow = new ScalarTimeSeries { Name = "Flow", Description = "Inlet flow", Parent = meter, Quantity = quantity };
        app.Services.GetRequiredService<InMemoryEntityStore>().Add(meter, flow);
        // The meter node holds the Flow node, and a plain "Site" node roots both as the workspace
        // hierarchy.
        var meterNode = new EntityHierarchyNode(meter);
        meterNode.AppendChild(new EntityHierarchyNode(flow));
        app.Services.GetRequiredService<InMemoryHierarchyService>()
            .AddHierarchy(DefaultHierarchyDefinitions.WorkspaceHierarchy, new HierarchyNode(LocalizableString.FromString("Site"), new HierarchyNode[] { meterNode }));
        return flow;
    }

    /// <summary>A scheduled connector feeding a flow series, and a series computed as twice the flow.</summary>
    private static (MeterConnector Connector, ScalarTimeSeries Flow, ScalarTimeSeries Doubled) SeedAcquisition(WebApplication app)
    {
        var connector = new MeterConnector { Name = "Meters", Scheduler = new TaskSchedule() };
        // Parent is the connector, so log summaries name the series "Meters > Flow".
        var flow = new ScalarTimeSeries { Name = "Flow", Parent = connector, Source = new MeterSource { DataConnector = connector } };
        var doubled = new ScalarTimeSeries { Name = "Flow x2", ComputeMethod = new DoubleOf(flow) };
        // Declares Doubled as depending on Flow, so acquiring Flow computes Doubled in the same
        // step.
        app.Services.GetRequiredService<ITimeSeriesDependencies>().RegisterNonNullTimeSeries(doubled, flow);
        app.Services.GetRequiredService<InMemoryEntityStore>().Add(connector, flow, doubled);
        return (connector, flow, doubled);
    }

    private sealed class RecordedDependencies : ITimeSeriesDependencies
    {
        /// <summary>
        /// One entry per Register call, keeping the target and the sources passed.
        /// </summary>
        public List<(TimeSeriesBase Target, TimeSeriesBase[] Sources)> Calls { get; } = new();

        public void Register(TimeSeriesBase target, params TimeSeriesBase[] sources) => Calls.Add((target, sources));
    }

    private sealed class ValidationContext(IEntityStore store) : IConfigurationVersionValidationContext
    {
        /// <summary>
        /// Messages added through AddError, in call order.
        /// </summary>
        public List<string> Errors { get; } = new();

        public IEntityStore EntityStore => store;

        public void AddError(string message) => Errors.Add(message);
    }
}
