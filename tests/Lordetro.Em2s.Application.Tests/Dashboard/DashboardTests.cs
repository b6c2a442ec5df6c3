/*
 * Checks dashboards built in two ways. The fluent builders produce a dashboard whose serialized
 * JSON is inspected, and the template generator of SiteDashboardModule builds dashboards from YAML
 * templates inside a test host. GenerateAsync starts a fresh host for each call. It builds a
 * generation context holding the template id and the site's Flow entity, then resolves the
 * template generator by its key. The last tests check the keyed registration of generators and
 * resolvers, the HTTP endpoint and the colours that resolved series take from the default palette.
 */
using System.Net.Http.Json;
using System.Text.Json;
using FendaVia.Em2s;
using FendaVia.Em2s.Hierarchies;
using FendaVia.Em2s.Runtime;
using FendaVia.Em2s.TimeSeries;
using Lordetro.Em2s.Application.BuildingBlocks.Modularity;
using Lordetro.Em2s.Application.Dashboard;
using Lordetro.Em2s.Application.Dashboard.Generator;
using Lordetro.Em2s.Application.Dashboard.Generator.Template;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Resolvers;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Yaml;
using Lordetro.Em2s.Application.Dashboard.Widgets;
using Lordetro.Em2s.Application.Dashboard.Widgets.Chart;
using Lordetro.Em2s.Application.Dashboard.Widgets.Gauge;
using Lordetro.Em2s.Application.Dashboard.Widgets.PieChart;
using Lordetro.Em2s.Application.Dashboard.Widgets.RichText;
using Lordetro.Em2s.Application.Dashboard.Widgets.XyChart;
using Lordetro.Em2s.Application.TimeSeries;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Lordetro.Em2s.Application.Tests.Dashboard;

public class DashboardTests
{
    /// <summary>
    /// Generated series take their colours from this palette in order, so the tests compare against
    /// its leading entries.
    /// </summary>
    private static readonly string[] Palette = DefaultColorResolver.Palette;

    [Fact]
    public void D1_dashboard_built_through_the_builders_serializes_to_json()
    {
        // One data source is shared by every widget below, because the tests check only the
        // serialized shape.
        var source = new ScalarTimeSeriesDataSource(new ScalarTimeSeries { Name = "flow" });
        var dashboard = DashboardBuilder.Dashboard
            .WithName("Plant")
            .WithPeriodTime(TimeSpan.FromMinutes(90))
            .WithTags("water")
            .WithGridOptions(FitGridOptionsBuilder.FitGridOptions.WithMargin(5).WithMaxCols(12).Build())
            .WithAttributes(new Dictionary<string, string> { ["area"] = "north" })
            .AddPage(DashboardPageBuilder.DashboardPage.WithName("Main").AddWidget(
                ChartWidgetBuilder.ChartWidget.WithTitle("Flows").WithObservedHorizonSeconds(ChartPeriodType.Hours, 6)
                    .AddChartGroups(ChartGroupBuilder.ChartGroup.AddSeries(ChartSeriesBuilder.ChartSeries.WithDisplayName("flow").WithDataSource(source).Build()).Build())
                    .WithPosition(0, 0).WithSize(6, 3).Build(),
                GaugeWidgetBuilder.GaugeWidget.WithDataSource(source).WithTimeSeriesName("flow").WithRange(new RangeSettings { Color = "red", From = 0, To = 5 }).Build(),
                PieChartWidgetBuilder.PieChartWidget.AddSeries(new PieChartSeriesConfiguration { DataSource = source, Name = "flow" }).Build(),
                RichTextWidgetBuilder.RichTextWidget.WithDisplayContent("<p>hello</p>").Build(),
                XyChartWidgetBuilder.XyChartWidget.WithXAxis(new XyAxis("x", source)).WithYAxis(new XyAxis("y", source, new XyVisualOptions { Color = "#000" })).Build()).Build())
            .Build();

        // Parsing the text lets the tests check property names as they were written: PascalCase by
        // default, with exceptions such as chartConfiguration.
        var json = JsonDocument.Parse(JsonSerializer.Serialize(dashboard)).RootElement;

        Assert.Equal("Plant", json.GetProperty("Name").GetString());
        // The 90-minute period is written as an ISO 8601 duration: 90 min gives PT1H30M.
        Assert.Equal("PT1H30M", json.GetProperty("Period").GetString());
        // Grid options are polymorphic, so their JSON carries a $discriminator naming the concrete
        // type.
        Assert.Equal("FitGridOptions", json.GetProperty("GridOptions").GetProperty("$discriminator").GetString());
        Assert.Equal("north", json.GetProperty("Attributes").GetProperty("area").GetString());
        var widgets = json.GetProperty("Pages")[0].GetProperty("Widgets");
        // Widgets keep the order of AddWidget, and the rich-text widget is typed HTML-WIDGET.
        Assert.Equal(["CHART-WIDGET", "GAUGE-WIDGET", "PIE-CHART-WIDGET", "HTML-WIDGET", "XY-CHART-WIDGET"],
            widgets.EnumerateArray().Select(w => w.GetProperty("WidgetTypeName").GetString()));
        var chart = widgets[0].GetProperty("Configuration").GetProperty("chartConfiguration");
        // WithObservedHorizonSeconds(Hours, 6) stores seconds: 6 × 3600 = 21600.
        Assert.Equal(21600, chart.GetProperty("ObservedHorizonSeconds").GetDouble());
        Assert.Equal("flow", chart.GetProperty("Groups")[0].GetProperty("Series")[0].GetProperty("DisplayName").GetString());
        // WithSize(6, 3) gives 6 columns and 3 rows.
        Assert.Equal(6, widgets[0].GetProperty("GridPosition").GetProperty("Cols").GetInt32());
        Assert.Equal("red", widgets[1].GetProperty("Configuration").GetProperty("Ranges")[0].GetProperty("Color").GetString());
        Assert.Equal("<p>hello</p>", widgets[3].GetProperty("Configuration").GetProperty("DisplayContent").GetString());
        Assert.Equal("#000", widgets[4].GetProperty("Configuration").GetProperty("Y")[0].GetProperty("VisualOptions").GetProperty("Color").GetString());
    }

    [Fact]
    public void D2_error_dashboard_holds_one_page_with_the_message()
    {
        // A page is added first, yet BuildError leaves a single page holding only the message
        // widget.
        var builder = DashboardBuilder.Dashboard.AddPage(DashboardPageBuilder.DashboardPage.Build());

        var dashboard = builder.BuildError("no data");

        var widget = Assert.Single(Assert.Single(dashboard.Pages).Widgets);
        Assert.Equal("HTML-WIDGET", widget.WidgetTypeName);
        // The message is wrapped in red bold markup inside a rich-text widget.
        Assert.Contains("<strong style=\"color: rgb(230, 0, 0);\">no data</strong>", ((RichTextWidgetConfiguration)widget.Configuration).DisplayContent);
        // The message widget sits at the origin with 4 columns and 2 rows.
        Assert.Equal((0, 0, 4, 2), (widget.GridPosition.X, widget.GridPosition.Y, widget.GridPosition.Cols, widget.GridPosition.Rows));
    }

    [Fact]
    public async Task D3_yaml_template_of_a_module_generates_its_pages_and_widgets()
    {
        // The "site" template is applied to the Flow quantity, whose name "Site A" becomes the
        // dashboard and first-page name.
        var dashboard = await GenerateAsync("site");

        Assert.Equal(("Site A", DashboardTimeMode.PeriodTime, "P7D"), (dashboard.Name, dashboard.TimeMode, dashboard.Period));
        Assert.Equal(4, Assert.IsType<FitGridOptions>(dashboard.GridOptions).Margin);
        Assert.Equal("dark", dashboard.Attributes["theme"]);
        Assert.Equal(3, dashboard.Pages.Count);
        var rows = dashboard.Pages.First();
        Assert.Equal(("Site A", 12), (rows.Name, rows.ColumnCount));
        // Groups in their order; a 6-wide pie after 8 + 4 columns goes to the group's next row.
        Assert.Equal(
            [("CHART-WIDGET", 0, 0, 8, 3), ("GAUGE-WIDGET", 8, 0, 4, 3), ("PIE-CHART-WIDGET", 0, 3, 6, 3), ("HTML-WIDGET", 0, 6, 12, 2)],
            rows.Widgets.Select(w => (w.WidgetTypeName, w.GridPosition.X, w.GridPosition.Y, w.GridPosition.Cols, w.GridPosition.Rows)));
        var chart = ((ChartWidgetConfiguration)rows.Widgets.First().Configuration).Configuration;
        // The chart's horizon of two days is 2 × 86400 = 172800 seconds.
        Assert.Equal(("Site A flows", "Flows", 2 * 86400d), (rows.Widgets.First().Name, chart.Title, chart.ObservedHorizonSeconds));
        var group = Assert.Single(chart.Groups);
        // One series, then one per meter of the site from the repeat resolver, coloured in turn.
        Assert.Equal(["Inflow", "inflow", "outflow", "level"], group.Series.Select(s => s.DisplayName));
        Assert.Equal(Palette[..4], group.Series.Select(s => s.VisualOptions.Color));
        // The template's single plot line sits at value 90.
        Assert.Equal(90d, Assert.Single(group.ValuePlotLines).Value);
        Assert.Equal("level", ((GaugeWidgetConfiguration)rows.Widgets.ElementAt(1).Configuration).TimeSeriesName);
        Assert.Equal("<p>Site A in m3/h</p>", ((RichTextWidgetConfiguration)rows.Widgets.Last().Configuration).DisplayContent);
        var xy = Assert.Single(dashboard.Pages.ElementAt(1).Widgets);
        // The xy widget keeps the position and size given in the template.
        Assert.Equal((1, 2, 5, 4), (xy.GridPosition.X, xy.GridPosition.Y, xy.GridPosition.Cols, xy.GridPosition.Rows));
        // Columns side by side, their widgets stacked.
        Assert.Equal([(0, 0, 4, 2), (0, 2, 4, 3), (4, 0, 6, 2)],
            dashboard.Pages.Last().Widgets.Select(w => (w.GridPosition.X, w.GridPosition.Y, w.GridPosition.Cols, w.GridPosition.Rows)));
    }

    [Theory]
    [InlineData("absent")]
    [InlineData("broken")]
    public async Task D3_missing_or_malformed_template_gives_the_error_dashboard(string templateId)
    {
        // A template id with no file and one whose file does not parse both end in the error
        // dashboard, and its message names the id.
        var dashboard = await GenerateAsync(templateId);

        var widget = Assert.Single(Assert.Single(dashboard.Pages).Widgets);
        Assert.Contains($"Unable to find a valid template at {templateId}", ((RichTextWidgetConfiguration)widget.Configuration).DisplayContent);
    }

    [Fact]
    public async Task D3_a_chart_whose_groups_are_all_skipped_stays_unless_it_hides_when_not_configured_and_a_gauge_without_data_source_is_dropped()
    {
        var dashboard = await GenerateAsync("chart");

        var chart = ((ChartWidgetConfiguration)Assert.Single(Assert.Single(dashboard.Pages).Widgets).Configuration).Configuration;
        // All groups of the chart are skipped, yet the chart titled Kept stays with zero groups,
        // while the gauge without a data source is gone from the page.
        Assert.Equal(("Kept", 0), (chart.Title, chart.Groups.Count));
    }

    [Fact]
    public async Task D3_the_host_generates_a_dashboard_for_a_hierarchy_node_with_its_id_and_read_only_state()
    {
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<SiteDashboardModule>());
        // The node wraps the Flow entity, so its dashboard is generated for Site A as in
        // GenerateAsync.
        var node = new EntityHierarchyNode(app.Services.GetRequiredService<Site>().Flow);
        app.Services.GetRequiredService<InMemoryHierarchyService>().AddHierarchy("sites", new HierarchyNode(LocalizableString.FromString("Sites"), [node]));

        var dashboard = await app.GetTestClient().GetFromJsonAsync<JsonElement>(
            $"/em2s/hierarchies/sites/nodes/{node.Id}/dashboards/{DashboardGeneratorKeys.TemplateGeneratorKey}?templateId=site");

        // ReadOnlyHandler answers false, so the endpoint reports the dashboard as editable,
        // together with the node's Id.
        Assert.Equal(("Site A", node.Id, false),
            (dashboard.GetProperty("name").GetString(), dashboard.GetProperty("hierarchyNodeId").GetGuid(), dashboard.GetProperty("isReadOnly").GetBoolean()));
    }

    [Fact]
    public async Task D4_generators_and_resolvers_are_registered_by_key_and_a_duplicate_key_is_refused()
    {
        await using (var app = await TestHost.StartAsync(ModuleDefinition.Create<SiteDashboardModule>()))
        {
            var services = app.Services;
            Assert.IsType<EmptyDashboardGenerator>(services.GetRequiredKeyedService<IDashboardGenerator>("empty"));
            Assert.IsType<DashboardGeneratorFromTemplate>(services.GetRequiredKeyedService<IDashboardGenerator>(DashboardGeneratorKeys.TemplateGeneratorKey));
            Assert.IsType<SiteMetersResolver>(services.ResolveDashboardTemplateResolver<IRepeatContextLevelResolver>("meters"));
            // A data-source resolver is found by the name of its template type. GaugeDataSource
            // was never registered, so its lookup gives null instead of throwing.
            Assert.IsType<LevelResolver>(services.ResolveDashboardTemplateResolver<IWidgetDataSourceResolver>(nameof(LevelDataSource)));
            Assert.Null(services.ResolveDashboardTemplateResolver<IWidgetDataSourceResolver>("GaugeDataSource"));
            // The read-only handler is resolved from a scope.
            Assert.IsType<ReadOnlyHandler>(services.CreateScope().ServiceProvider.GetRequiredService<IDashboardReadOnlyHandler>());
        }

        // ClashingDashboardModule registers "EMPTY" next to "empty", and host start-up fails with
        // that key in the message, so generator keys are compared without regard to case.
        var ex = await Assert.ThrowsAsync<MultipleRegistrationNotAllowedException>(() =>
            TestHost.StartAsync(ModuleDefinition.Create<SiteDashboardModule>(), ModuleDefinition.Create<ClashingDashboardModule>()));
        Assert.Contains("EMPTY", ex.Message);
    }

    [Fact]
    public async Task Xy_axes_take_their_own_data_source_resolver_and_running_colours()
    {
        var dashboard = await GenerateAsync("site");

        var xy = (XyChartWidgetConfiguration)dashboard.Pages.ElementAt(1).Widgets.Single().Configuration;
        Assert.Equal("inflow", xy.X.Name);
        // The y axes keep the template's order, level, outflow, inflow, and take the first three
        // palette colours in turn.
        Assert.Equal(["level", "outflow", "inflow"], xy.Y.Select(y => y.Name));
        Assert.Equal(Palette[..3], xy.Y.Select(y => y.VisualOptions.Color));
    }

    [Fact]
    public async Task Pie_series_hidden_if_not_configured_shows_once_resolved()
    {
        var dashboard = await GenerateAsync("site");

        var pie = (PieChartWidgetConfiguration)dashboard.Pages.First().Widgets.ElementAt(2).Configuration;
        // The pie's two resolved series take palette colours 0 and 1 in order.
        Assert.Equal([("inflow", Palette[0]), ("outflow", Palette[1])], pie.TimeSeries.Select(s => (s.Name, s.Color)));
    }

    private static async Task<AquavizDashboard> GenerateAsync(string templateId)
    {
        // Each call starts its own host and disposes it on return, so the generated dashboard must
        // not depend on services living past that point.
        await using var app = await TestHost.StartAsync(ModuleDefinition.Create<SiteDashboardModule>());
        var context = new GenerationContextBuilder<DashboardGenerationContext>()
            .WithAttributes(new Dictionary<string, string> { [YamlDashboardTemplateProvider.TemplateIdAttributeName] = templateId })
            .WithEntityInstance(app.Services.GetRequiredService<Site>().Flow)
            .WithServiceProvider(app.Services)
            .Build();
        // The template id travels as a context attribute, and the template generator is resolved
        // under its key.
        return await app.Services.GetRequiredKeyedService<IDashboardGenerator>(DashboardGeneratorKeys.TemplateGeneratorKey).GenerateAsync(context);
    }
}
