namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets;

/// <summary>
/// Represents a generation context for a widget. This class is used to encapsulate the state of a widget during 
/// the generation process, providing the context for how the widget and its data should be created.
/// </summary>
/// <inheritdoc />
public class WidgetGenerationContext : GenerationContextBase
{
    /// <summary>
    /// Gets the column index of the widget.
    /// </summary>
    public int ColumnIndex { get; private set; }

    /// <summary>
    /// Gets the height of the widget.
    /// </summary>
    public int Height { get; private set; }

    /// <summary>
    /// Gets the row index of the widget.
    /// </summary>
    public int RowIndex { get; private set; }

    /// <summary>
    /// Gets the width of the widget.
    /// </summary>
    public int Width { get; private set; }

    /// <summary>
    /// Provides the logic to associate a widget to its dashboard container.
    /// </summary>
    /// <param name="rowIndex">The row index of the widget.</param>
    /// <param name="columnIndex">The column index of the widget.</param>
    public void SetPosition(int rowIndex, int columnIndex)
    {
        // Values are stored as given, with no range or bounds checks.
        RowIndex = rowIndex;
        ColumnIndex = columnIndex;
    }

    /// <summary>
    /// Provides the logic to define the widget dimensions.
    /// </summary>
    /// <param name="width"><see cref="Width" /></param>
    /// <param name="height"><see cref="Height" /></param> 
    public void SetSize(int width, int height)
    {
        Width = width;
        Height = height;
    }
}
