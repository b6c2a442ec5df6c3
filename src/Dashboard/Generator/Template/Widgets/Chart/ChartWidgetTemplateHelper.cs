using Lordetro.Em2s.Application.Dashboard.Widgets.Chart;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template.Widgets.Chart;

/// <summary>
/// Represents chart helper used to convert template options to settings options.
/// </summary>
public static class ChartWidgetTemplateHelper {

    /// <summary>
    /// Converts template period values to setting types.
    /// </summary>
    /// <param name="value">The template period type value.</param>
    /// <returns>The <see cref="ChartPeriodType"/>.</returns>
    public static ChartPeriodType Convert(ChartPeriodTemplateType value) {
        // Any template value outside the listed members, including an undefined numeric cast,
        // falls back to weeks instead of throwing, so a new template member added without a case
        // here silently maps to weeks.
        return value switch {
            ChartPeriodTemplateType.Minutes => ChartPeriodType.Minutes,
            ChartPeriodTemplateType.Hours => ChartPeriodType.Hours,
            ChartPeriodTemplateType.Days => ChartPeriodType.Days,
            ChartPeriodTemplateType.Weeks => ChartPeriodType.Weeks,
            ChartPeriodTemplateType.Months => ChartPeriodType.Months,
            ChartPeriodTemplateType.Years => ChartPeriodType.Years,
            _ => ChartPeriodType.Weeks
        };
    }

    /// <summary>
    /// Converts template grid line values to setting types.
    /// </summary>
    /// <param name="value">The template grid line type value.</param>
    /// <returns>The <see cref="ChartGridLinesType"/>.</returns>
    public static ChartGridLinesType Convert(ChartGridLinesTemplateType value) {
        // Unlisted template values default to plain lines, so adding a template member without a
        // case here gives lines rather than an error.
        return value switch {
            ChartGridLinesTemplateType.None => ChartGridLinesType.None,
            ChartGridLinesTemplateType.Bands => ChartGridLinesType.Bands,
            ChartGridLinesTemplateType.Lines => ChartGridLinesType.Lines,
            ChartGridLinesTemplateType.Bandslines => ChartGridLinesType.Bandslines,
            _ => ChartGridLinesType.Lines
        };
    }

    /// <summary>
    /// Converts template height type values to setting types.
    /// </summary>
    /// <param name="value">The template height type value.</param>
    /// <returns>The <see cref="ChartGroupHeightType"/>.</returns>
    public static ChartGroupHeightType Convert(ChartGroupHeightTemplateType value) {
        // Unlisted template values map to normal height; a template asking for an unknown height
        // therefore never reaches custom height settings.
        return value switch {
            ChartGroupHeightTemplateType.Small => ChartGroupHeightType.Small,
            ChartGroupHeightTemplateType.Normal => ChartGroupHeightType.Normal,
            ChartGroupHeightTemplateType.Large => ChartGroupHeightType.Large,
            ChartGroupHeightTemplateType.Custom => ChartGroupHeightType.Custom,
            _ => ChartGroupHeightType.Normal
        };
    }

    /// <summary>
    /// Converts template stacking values to setting types.
    /// </summary>
    /// <param name="value">The template stacking type value.</param>
    /// <returns>The <see cref="ChartStackingType"/>.</returns>
    public static ChartStackingType Convert(ChartStackingTemplateType value) {
        // Unlisted template values map to no stacking, which keeps series side by side rather than
        // failing the conversion.
        return value switch {
            ChartStackingTemplateType.None => ChartStackingType.None,
            ChartStackingTemplateType.Normal => ChartStackingType.Normal,
            ChartStackingTemplateType.Percent => ChartStackingType.Percent,
            _ => ChartStackingType.None
        };
    }

    /// <summary>
    /// Converts template marker values to setting types.
    /// </summary>
    /// <param name="value">The template marker type value.</param>
    /// <returns>The <see cref="ChartMarkerType"/>.</returns>
    public static ChartMarkerType Convert(ChartMarkerTemplateType value) {
        // Unlisted template values map to no marker, so an unknown marker hides markers instead of
        // choosing automatic ones.
        return value switch {
            ChartMarkerTemplateType.None => ChartMarkerType.None,
            ChartMarkerTemplateType.Auto => ChartMarkerType.Auto,
            ChartMarkerTemplateType.Circle => ChartMarkerType.Circle,
            ChartMarkerTemplateType.Square => ChartMarkerType.Square,
            ChartMarkerTemplateType.Diamond => ChartMarkerType.Diamond,
            ChartMarkerTemplateType.Triangle => ChartMarkerType.Triangle,
            ChartMarkerTemplateType.TriangleDown => ChartMarkerType.TriangleDown,
            _ => ChartMarkerType.None
        };
    }

    /// <summary>
    /// Converts template series values to setting types.
    /// </summary>
    /// <param name="value">The template series type value.</param>
    /// <returns>The <see cref="ChartSeriesType"/>.</returns>
    public static ChartSeriesType Convert(ChartSeriesTemplateType value) {
        // Unlisted template values fall back to a line series; a new series kind must get its own
        // case or it renders as a line.
        return value switch {
            ChartSeriesTemplateType.Line => ChartSeriesType.Line,
            ChartSeriesTemplateType.StepLine => ChartSeriesType.StepLine,
            ChartSeriesTemplateType.Area => ChartSeriesType.Area,
            ChartSeriesTemplateType.StepArea => ChartSeriesType.StepArea,
            ChartSeriesTemplateType.Column => ChartSeriesType.Column,
            ChartSeriesTemplateType.Scatter => ChartSeriesType.Scatter,
            ChartSeriesTemplateType.Heatmap => ChartSeriesType.Heatmap,
            _ => ChartSeriesType.Line
        };
    }

    /// <summary>
    /// Converts template dash values to setting types.
    /// </summary>
    /// <param name="value">The template dash template style value.</param>
    /// <returns>The <see cref="ChartDashStyle"/>.</returns>
    public static ChartDashStyle Convert(ChartDashTemplateStyle value) {
        // Unlisted template values map to a solid stroke.
        return value switch {
            ChartDashTemplateStyle.Solid => ChartDashStyle.Solid,
            ChartDashTemplateStyle.Dash => ChartDashStyle.Dash,
            ChartDashTemplateStyle.Dot => ChartDashStyle.Dot,
            _ => ChartDashStyle.Solid
        };
    }

    /// <summary>
    /// Converts template controls position to setting types.
    /// </summary>
    /// <param name="enumType">The template controls position type value.</param>
    /// <returns>The <see cref="ChartZoomControlsPosition"/>.</returns>
    public static ChartZoomControlsPosition Convert(ChartTemplateZoomControlsPosition enumType) {
        // Unlisted template values place the zoom controls at the bottom rather than hiding them.
        return enumType switch {
            ChartTemplateZoomControlsPosition.Top => ChartZoomControlsPosition.Top,
            ChartTemplateZoomControlsPosition.Bottom => ChartZoomControlsPosition.Bottom,
            ChartTemplateZoomControlsPosition.Hide => ChartZoomControlsPosition.Hide,
            _ => ChartZoomControlsPosition.Bottom
        };
    }

    /// <summary>
    /// Converts template controls mode to setting types.
    /// </summary>
    /// <param name="enumType">The template controls mode type value.</param>
    /// <returns>The <see cref="ChartZoomControlsMode"/>.</returns>
    public static ChartZoomControlsMode Convert(ChartTemplateZoomControlsMode enumType) {
        // Unlisted template values map to normal mode, so real-time behaviour is only enabled by
        // an explicit template value.
        return enumType switch {
            ChartTemplateZoomControlsMode.Normal => ChartZoomControlsMode.Normal,
            ChartTemplateZoomControlsMode.RealTime => ChartZoomControlsMode.RealTime,
            _ => ChartZoomControlsMode.Normal
        };
    }

    /// <summary>
    /// Converts template controls align to setting types.
    /// </summary>
    /// <param name="enumType">The template controls align value.</param>
    /// <returns>The <see cref="ChartZoomControlsAlign"/>.</returns>
    public static ChartZoomControlsAlign Convert(ChartTemplateZoomControlsAlign enumType) {
        // Unlisted template values centre the zoom controls.
        return enumType switch {
            ChartTemplateZoomControlsAlign.Left => ChartZoomControlsAlign.Left,
            ChartTemplateZoomControlsAlign.Center => ChartZoomControlsAlign.Center,
            ChartTemplateZoomControlsAlign.Right => ChartZoomControlsAlign.Right,
            _ => ChartZoomControlsAlign.Center
        };
    }

    /// <summary>
    /// Converts template overview visibility to setting types.
    /// </summary>
    /// <param name="enumType">The template overview visibility option.</param>
    /// <returns>The <see cref="ChartOverviewVisibility"/>.</returns>
    public static ChartOverviewVisibility Convert(ChartTemplateOverviewVisibility enumType) {
        // Unlisted template values make the overview visible, not hidden, so an unknown value
        // shows the overview.
        return enumType switch {
            ChartTemplateOverviewVisibility.Hidden => ChartOverviewVisibility.Hidden,
            ChartTemplateOverviewVisibility.Visible => ChartOverviewVisibility.Visible,
            ChartTemplateOverviewVisibility.ShowOnZoom => ChartOverviewVisibility.ShowOnZoom,
            _ => ChartOverviewVisibility.Visible
        };
    }
}
