namespace Lordetro.Em2s.Application.Hierarchy;

/// <summary>
/// The view a hierarchy is read through (for example <see cref="DefaultPlatformViews.WorkspaceView"/>),
/// which picks the data-source providers and filters that apply.
/// </summary>
public class HierarchyViewContext
{
    public HierarchyViewContext(string view)
    {
        ValidationHelper.IsNotNullOrWhiteSpace(view, nameof(view));
        View = view;
    }

    /// <summary>The name of the view.</summary>
    public string View { get; }

    public override string ToString() => View;
}
