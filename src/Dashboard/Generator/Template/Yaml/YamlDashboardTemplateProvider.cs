using Microsoft.Extensions.FileProviders;
using YamlDotNet.Core;
using YamlDotNet.Serialization;
using YamlDotNet.Serialization.NamingConventions;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Yaml;

/// <summary>
/// Creates the provider reading the YAML dashboard templates of the registered
/// <see cref="IDashboardTemplateFileProvider"/>s. Property names are camel case; a polymorphic
/// value is tagged with its type name (<c>!RowLayoutPageTemplate</c>), a tag existing for each
/// concrete type that derives from a type registered as <see cref="IYamlSerializerType"/>, in that
/// type's assembly.
/// </summary>
internal class DashboardTemplateProviderFactory : IDashboardTemplateProviderFactory
{
    private readonly IReadOnlyCollection<IDashboardTemplateFileProvider> templateFileProviders;

    private readonly Lazy<IDeserializer> deserializer;

    public DashboardTemplateProviderFactory(IEnumerable<IDashboardTemplateFileProvider> templateFileProviders,
        IEnumerable<IYamlSerializerType> yamlSerializerTypes)
    {
        this.templateFileProviders = templateFileProviders.ToList();
        var types = yamlSerializerTypes.ToList();
        this.deserializer = new Lazy<IDeserializer>(() => CreateDeserializer(types));
    }

    public IDashboardTemplateProvider Create(DashboardGenerationContext context) =>
        new YamlDashboardTemplateProvider(this.templateFileProviders, this.deserializer.Value);

    private static IDeserializer CreateDeserializer(IEnumerable<IYamlSerializerType> yamlSerializerTypes)
    {
        var builder = new DeserializerBuilder().WithNamingConvention(CamelCaseNamingConvention.Instance);
        IEnumerable<Type> taggedTypes = yamlSerializerTypes
            .SelectMany(registered => registered.Type.Assembly.GetTypes()
                .Where(type => registered.Type.IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters))
            .Distinct();
        foreach (Type type in taggedTypes)
        {
            builder.WithTagMapping("!" + type.Name, type);
        }

        return builder.Build();
    }
}

/// <summary>
/// Reads the template named by the context's <see cref="TemplateIdAttributeName"/> attribute: the
/// first file of that name, or of that name with a .yaml or .yml extension, among the template file
/// providers. A missing name, a missing file or a file that is not a dashboard template throws a
/// <see cref="DashboardBuilderException"/>.
/// </summary>
internal class YamlDashboardTemplateProvider : IDashboardTemplateProvider
{
    /// <summary>
    /// The generation context attribute holding the template id.
    /// </summary>
    internal const string TemplateIdAttributeName = "templateId";

    private readonly IReadOnlyCollection<IDashboardTemplateFileProvider> templateFileProviders;

    private readonly IDeserializer deserializer;

    public YamlDashboardTemplateProvider(IReadOnlyCollection<IDashboardTemplateFileProvider> templateFileProviders, IDeserializer deserializer)
    {
        this.templateFileProviders = templateFileProviders;
        this.deserializer = deserializer;
    }

    public async Task<DashboardTemplate> GetTemplateAsync(DashboardGenerationContext context)
    {
        string? templateId = null;
        context.Attributes?.TryGetValue(TemplateIdAttributeName, out templateId);
        IFileInfo? file = string.IsNullOrWhiteSpace(templateId)
            ? null
            : new[] { templateId, templateId + ".yaml", templateId + ".yml" }
                .SelectMany(path => this.templateFileProviders.Select(provider => provider.FileProvider.GetFileInfo(path)))
                .FirstOrDefault(candidate => candidate.Exists && !candidate.IsDirectory);
        string message = string.Format(DashboardResources.DashboardTemplateNotFoundOrNotWellFormatted, templateId);
        if (file is null)
        {
            throw new DashboardBuilderException(message);
        }

        try
        {
            await using Stream stream = file.CreateReadStream();
            using var reader = new StreamReader(stream);
            return this.deserializer.Deserialize<DashboardTemplate>(await reader.ReadToEndAsync())
                   ?? throw new DashboardBuilderException(message);
        }
        catch (YamlException ex)
        {
            throw new DashboardBuilderException(message, ex);
        }
    }
}
