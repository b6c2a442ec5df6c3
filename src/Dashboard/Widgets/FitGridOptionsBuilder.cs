/*
 * Fluent builder for fit grid options, starting from a zero margin; each setter overwrites one
 * field, and Build returns the same instance, not a copy.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets;

public class FitGridOptionsBuilder
{
    private readonly FitGridOptions fitGridOptions;

    private FitGridOptionsBuilder()
    {
        fitGridOptions = new FitGridOptions
        {
            Margin = 0
        };
    }

    public static FitGridOptionsBuilder FitGridOptions => new();

    public FitGridOptions Build()
    {
        return fitGridOptions;
    }

    public FitGridOptionsBuilder WithMargin(int margin)
    {
        fitGridOptions.Margin = margin;
        return this;
    }

    public FitGridOptionsBuilder WithSetGridSize(bool setGridSize)
    {
        fitGridOptions.SetGridSize = setGridSize;
        return this;
    }

    /// <summary>
    /// Passing null clears a bound back to unset; the same holds for the other three bound setters,
    /// and a minimum is not compared with its maximum.
    /// </summary>
    public FitGridOptionsBuilder WithMinCols(int? minCols)
    {
        fitGridOptions.MinCols = minCols;
        return this;
    }

    public FitGridOptionsBuilder WithMaxCols(int? maxCols)
    {
        fitGridOptions.MaxCols = maxCols;
        return this;
    }

    public FitGridOptionsBuilder WithMinRows(int? minRows)
    {
        fitGridOptions.MinRows = minRows;
        return this;
    }

    public FitGridOptionsBuilder WithMaxRows(int? maxRows)
    {
        fitGridOptions.MaxRows = maxRows;
        return this;
    }
}
