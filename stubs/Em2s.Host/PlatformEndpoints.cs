// Stand-in for the platform's web API over what it reads through the library's internal members:
// the modules' menus, the translated nodes of a hierarchy, map content and layers, and dashboards
// generated for a hierarchy node. Each endpoint only calls the library's code in the order its
// members imply.
using FendaVia.Em2s.Hierarchies;
using Lordetro.Em2s.Application;
using Lordetro.Em2s.Application.Authorization;
using Lordetro.Em2s.Application.Dashboard;
using Lordetro.Em2s.Application.Dashboard.Generator;
using Lordetro.Em2s.Application.Dashboard.Generator.Template;
using Lordetro.Em2s.Application.Dashboard.Generator.Template.Yaml;
using Lordetro.Em2s.Application.Dashboard.Widgets.Map;
using Lordetro.Em2s.Application.Hierarchy;
using Lordetro.Em2s.Application.Menu;
using Lordetro.Em2s.Application.Web.API.Abstractions.Hierarchy;
using Lordetro.Em2s.Application.Web.API.Abstractions.Map;
using Lordetro.Em2s.Application.Web.API.Abstractions.Menu;
using Lordetro.Em2s.Application.Web.API.Hierarchy;
using Lordetro.Em2s.Configuration.Services;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace FendaVia.Em2s.Runtime.Hosting;

public static class PlatformEndpoints
{
    public static void MapPlatformEndpoints(this IEndpointRouteBuilder endpoints)
    {
        endpoints.MapGet("/em2s/menus", (IServiceProvider services) => GetMenusAsync(services));
        endpoints.MapGet("/em2s/hierarchies/{hierarchy}/views/{view}/nodes", (string hierarchy, string view, IServiceProvider services) =>
            GetNodes(services, hierarchy, view));
        endpoints.MapPost("/em2s/map/content", (MapContentQuery query, IServiceProvider services, CancellationToken cancellationToken) =>
            GetMapContentAsync(services, query, cancellationToken));
        endpoints.MapPost("/em2s/map/layers", (MapLayerRequest request, IServiceProvider services, CancellationToken cancellationToken) =>
            BuildMapLayerAsync(services, request, cancellationToken));
        endpoints.MapGet("/em2s/hierarchies/{hierarchy}/nodes/{nodeId:guid}/dashboards/{generatorKey}",
            (string hierarchy, Guid nodeId, string generatorKey, string templateId, IServiceProvider services, CancellationToken cancellationToken) =>
                GenerateDashboardAsync(services, hierarchy, nodeId, generatorKey, templateId, cancellationToken));
    }

    /// <summary>The items of every menu provider, joined to their parents, ordered, and kept where displayable and granted.</summary>
    private static async Task<IResult> GetMenusAsync(IServiceProvider services)
    {
        var items = (await Task.WhenAll(services.GetServices<IMenuProvider>().Select(p => p.GetMenuItemsAsync()))).SelectMany(i => i).ToList();

        // The items the order options name come first, in that order; the others follow in their own order.
        var order = services.GetRequiredService<IOptions<List<MenuOrderOptions>>>().Value;
        foreach (var item in items)
        {
            var index = order.FindIndex(o => o.Id == item.Id);
            item.Order = index >= 0 ? index : order.Count + item.Order;
        }

        // An item whose parent is not among them (a platform menu, such as core.workspace) stays at the root.
        var byId = items.Where(i => i.Id != null).DistinctBy(i => i.Id).ToDictionary(i => i.Id);
        var roots = new List<MenuItemBase>();
        foreach (var item in items)
        {
            if (item.ParentId != null && byId.TryGetValue(item.ParentId, out var parent))
            {
                parent.AddChild(item);
            }
            else
            {
                roots.Add(item);
            }
        }

        items.ForEach(i => i.OrderChildren());
        return Results.Json(await KeepDisplayableAndGrantedAsync(roots.OrderBy(r => r.Order), services.GetRequiredService<IAuthorizationChecker>()));
    }

    private static async Task<List<MenuItemBase>> KeepDisplayableAndGrantedAsync(IEnumerable<MenuItemBase> items, IAuthorizationChecker checker)
    {
        var kept = new List<MenuItemBase>();
        foreach (var item in items)
        {
            item.Children = await KeepDisplayableAndGrantedAsync(item.Children, checker);
            if (item.IsDisplayable() && await item.IsGrantedAsync(checker))
            {
                kept.Add(item);
            }
        }

        return kept;
    }

    /// <summary>The nodes of a hierarchy, run through its filters and translated, as a tree.</summary>
    private static IResult GetNodes(IServiceProvider services, string hierarchy, string view)
    {
        var hierarchyService = services.GetRequiredService<IHierarchyService>();
        var definition = hierarchyService.GetDefinition(hierarchy);
        if (definition == null)
        {
            return Results.NotFound();
        }

        var root = hierarchyService.GetRootNode(definition, services.GetRequiredService<IHierarchyViewFactory>().Create(new HierarchyViewCreateOptions(definition, null)));
        var filters = services.GetRequiredService<HierarchyNodeFiltersFactory>().GetHierarchyNodeFilters(definition.Name);
        return Results.Json(Translate(root, filters, new HostHierarchyNodeTranslationContext(services, definition.Name, new HierarchyViewContext(view))));
    }

    private static HierarchyNodeModel Translate(HierarchyNodeView view, IReadOnlyCollection<HierarchyNodeFilterBase> filters, HostHierarchyNodeTranslationContext context)
    {
        var nodeContext = new HierarchyNodeEnrichContext(context.ServiceProvider, context.Context);
        var dataSourceContext = new DataSourceEnrichContext(context.ServiceProvider, context.Context);
        foreach (var filter in filters)
        {
            filter.EnrichNode(view.Node, nodeContext);
            filter.EnrichDataSource(view.Node, dataSourceContext);
        }

        var model = context.ServiceProvider.GetHierarchyNodeTranslator(context.HierarchyName, view.Node).TranslateToModel(view, context);
        if (model == null)
        {
            return null;
        }

        model.WithTags(nodeContext.Tags.ToArray());
        foreach (var (name, value) in nodeContext.Attributes)
        {
            model.Attributes[name] = value;
        }

        if (model.DataSource != null)
        {
            foreach (var tag in dataSourceContext.Tags)
            {
                model.DataSource.Tags.Add(tag);
            }

            foreach (var (name, value) in dataSourceContext.Attributes)
            {
                model.DataSource.Attributes[name] = value;
            }
        }

        foreach (var child in view.Children.Select(c => Translate(c, filters, context)).Where(c => c != null))
        {
            model.AddChild(child);
        }

        return model;
    }

    private static async Task<IResult> GetMapContentAsync(IServiceProvider services, MapContentQuery query, CancellationToken cancellationToken)
    {
        var registration = services.GetServices<MapContentProviderRegistration>().FirstOrDefault(r => r.MapSourceId == query.Source?.GetType().Name);
        if (registration == null)
        {
            return Results.NotFound();
        }

        var provider = (IMapContentProvider)services.GetRequiredService(registration.MapContentProviderType);
        return Results.Json(await provider.GetAsync(query, cancellationToken));
    }

    private static async Task<IResult> BuildMapLayerAsync(IServiceProvider services, MapLayerRequest request, CancellationToken cancellationToken)
    {
        var registration = services.GetServices<MapWidgetLayerBuilderRegistration>().FirstOrDefault(r => r.LayerTypeId == request.Configuration?.GetType().Name);
        if (registration == null)
        {
            return Results.NotFound();
        }

        var builder = (IMapWidgetLayerBuilder)services.GetRequiredService(registration.Builder);
        return Results.Json(await builder.BuildAsync(request.Context, request.Configuration, cancellationToken));
    }

    /// <summary>A dashboard generated for a node, read-only as the first handler that answers says.</summary>
    private static async Task<IResult> GenerateDashboardAsync(IServiceProvider services, string hierarchy, Guid nodeId, string generatorKey, string templateId, CancellationToken cancellationToken)
    {
        var node = services.GetRequiredService<IHierarchyService>().GetNode(hierarchy, nodeId);
        var generator = services.GetKeyedService<IDashboardGenerator>(generatorKey);
        if (node == null || generator == null)
        {
            return Results.NotFound();
        }

        var context = new GenerationContextBuilder<DashboardGenerationContext>()
            .WithAttributes(new Dictionary<string, string> { [YamlDashboardTemplateProvider.TemplateIdAttributeName] = templateId })
            .WithEntityInstance((node.Node as EntityHierarchyNode)?.Entity)
            .WithServiceProvider(services)
            .Build();
        context.SetHierarchyNodeId(node.Id);
        var dashboard = await generator.GenerateAsync(context);
        foreach (var handler in services.GetServices<IDashboardReadOnlyHandler>())
        {
            if (await handler.IsReadOnlyAsync(dashboard, cancellationToken) is { } isReadOnly)
            {
                dashboard.IsReadOnly = isReadOnly;
                break;
            }
        }

        return Results.Json(dashboard);
    }
}

/// <summary>A map widget layer to build: its configuration, in the context of a query.</summary>
public record MapLayerRequest(MapContentQueryContext Context, MapWidgetLayerConfigurationBase Configuration);

/// <summary>The platform's translation context: its services, for one hierarchy read through one view.</summary>
public class HostHierarchyNodeTranslationContext(IServiceProvider serviceProvider, string hierarchyName, HierarchyViewContext context) : IHierarchyNodeTranslationContext
{
    public IHierarchyService HierarchyService => serviceProvider.GetRequiredService<IHierarchyService>();

    public IServiceProvider ServiceProvider => serviceProvider;

    public HierarchyViewContext Context => context;

    public string HierarchyName => hierarchyName;

    public IDataSourceProviderManager DataSourceProviderManager => serviceProvider.GetRequiredService<IDataSourceProviderManager>();

    public IEntitiesIconCssClassContainer EntitiesIconCssClassContainer => serviceProvider.GetRequiredService<IEntitiesIconCssClassContainer>();
}
