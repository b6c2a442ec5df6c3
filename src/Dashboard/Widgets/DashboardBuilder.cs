/*
 * Fluent builder around one dashboard, created read-only, unlocked, with a random id, an empty
 * name and no pages. Each read of Dashboard makes a new builder, and the extension methods change
 * that same object through GetUnderlyingInstance.
 */
using Lordetro.Em2s.Application.Dashboard.Widgets.RichText;
using static Lordetro.Em2s.Application.Dashboard.Widgets.RichText.RichTextWidgetBuilder;

namespace Lordetro.Em2s.Application.Dashboard.Widgets;

public class DashboardBuilder : IDashboardBuilder
{
    private readonly AquavizDashboard dashboard;

    private DashboardBuilder()
    {
        dashboard = new AquavizDashboard
        {
            DashboardId = Guid.NewGuid(),
            Name = string.Empty,
            IsReadOnly = true,
            IsLocked = false,
            Pages = new List<DashboardPage>()
        };
    }

    public static DashboardBuilder Dashboard => new();

    AquavizDashboard IDashboardBuilder.GetUnderlyingInstance()
    {
        return dashboard;
    }

    /// <summary>
    /// Replaces all pages with one page holding a 4 by 2 rich-text widget at position 0,0 that
    /// shows the message in bold red, keeping the name, id and other settings.
    /// </summary>
    public AquavizDashboard BuildError(string message)
    {
        dashboard.Pages.Clear();
        Widget widget = RichTextWidget.WithDisplayContent($"<p><strong style=\"color: rgb(230, 0, 0);\">{message}</strong></p>")
            .WithPosition(0, 0)
            .WithSize(4, 2)
            .Build();
        DashboardPage page = DashboardPageBuilder.DashboardPage.AddWidget(widget).Build();
        this.AddPage(page);
        return this.Build();
    }
}
