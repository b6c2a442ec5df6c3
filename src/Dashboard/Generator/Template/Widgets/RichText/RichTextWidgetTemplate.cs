using Microsoft.Extensions.DependencyInjection;
using Lordetro.Em2s.Application.Dashboard.Widgets;
using Lordetro.Em2s.Application.Dashboard.Widgets.RichText;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.RichText;

/// <summary>
/// Represents a template for a RichText widget
/// </summary>
public class RichTextWidgetTemplate: WidgetTemplateBase
{
    /// <summary>
    /// Gets or sets the RichText.
    /// </summary>
    public string DisplayContent { get; init; }

    /// <inheritdoc />
    public override WidgetBuilder CreateBuilder(WidgetGenerationContext context)
    {
        IDashboardTemplatedStringResolver templatedStringResolver = context.ServiceProvider.GetRequiredService<IDashboardTemplatedStringResolver>();

        return RichTextWidgetBuilder.RichTextWidget.WithDisplayContent(templatedStringResolver.Resolve(DisplayContent, context.Entity));
    }
}
