/*
 * Builds a chart series configuration through chained setters on the configuration object the base
 * builder exposes as Widget. The constructor is private and sets defaults, so the ChartSeries
 * property is the only entry point and creates a new builder on each read.
 * ChartSeriesConfiguration is the plain settings object the setters fill.
 */
using Lordetro.Em2s.Application.TimeSeries;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart
{
    public class ChartSeriesBuilder : WidgetBaseBuilder<ChartSeriesConfiguration>
    {
        /// <summary>
        /// Defaults: new visual options (solid step line, width 2, opacity 1), axis 0, shown in
        /// legend, grid, designer and overview, selectable, writable, marker visible, not
        /// extendable and not hidden. DataSource, the names, GridColumnHeaderValue and
        /// DefaultSeriesContextInfo are not set here.
        /// </summary>
        private ChartSeriesBuilder()
        {
            this.Widget.VisualOptions = new ChartSeriesVisualOptions();
            this.Widget.AxisIndex = 0;
            this.Widget.ShowInLegend = true;
            this.Widget.ShowInGrid = true;
            this.Widget.ShowInDesigner = true;
            this.Widget.Selectable = true;
            this.Widget.ShowInOverview = true;
            this.Widget.Readonly = false;
            this.Widget.HideMarker = false;
            this.Widget.Extendable = false;
            this.Widget.HideByDefault = false;
        }

        public static ChartSeriesBuilder ChartSeries => new();

        /// <summary>
        /// No range check is done here; the index is stored as given.
        /// </summary>
        public ChartSeriesBuilder WithAxisIndex(int axisIndex)
        {
            this.Widget.AxisIndex = axisIndex;

            return this;
        }

        public ChartSeriesBuilder WithDataSource(ScalarDataSource dataSource)
        {
            this.Widget.DataSource = dataSource;

            return this;
        }

        public ChartSeriesBuilder WithDisplayName(string displayName)
        {
            this.Widget.DisplayName = displayName;

            return this;
        }

        public ChartSeriesBuilder WithDisplayNameInLegend(string displayNameInLegend)
        {
            this.Widget.DisplayNameInLegend = displayNameInLegend;

            return this;
        }

        /// <summary>
        /// The boolean setters default their argument to true, so WithExtendable() turns the flag
        /// on and WithExtendable(false) turns it off.
        /// </summary>
        public ChartSeriesBuilder WithExtendable(bool extendable = true)
        {
            this.Widget.Extendable = extendable;

            return this;
        }

        public ChartSeriesBuilder WithGridColumnHeaderValue(string gridColumnHeaderValue)
        {
            this.Widget.GridColumnHeaderValue = gridColumnHeaderValue;

            return this;
        }

        public ChartSeriesBuilder WithHideMarker(bool hideMarker = true)
        {
            this.Widget.HideMarker = hideMarker;

            return this;
        }

        public ChartSeriesBuilder WithReadonly(bool readOnly = true)
        {
            this.Widget.Readonly = readOnly;

            return this;
        }

        public ChartSeriesBuilder WithSelectable(bool selectable = true)
        {
            this.Widget.Selectable = selectable;

            return this;
        }

        public ChartSeriesBuilder WithShowInDesigner(bool showInDesigner = true)
        {
            this.Widget.ShowInDesigner = showInDesigner;

            return this;
        }

        public ChartSeriesBuilder WithShowInGrid(bool showInGrid = true)
        {
            this.Widget.ShowInGrid = showInGrid;

            return this;
        }

        public ChartSeriesBuilder WithShowInLegend(bool showInLegend = true)
        {
            this.Widget.ShowInLegend = showInLegend;

            return this;
        }

        public ChartSeriesBuilder WithShowInOverview(bool showInOverview = true)
        {
            this.Widget.ShowInOverview = showInOverview;

            return this;
        }

        /// <summary>
        /// Replaces the whole visual options object set in the constructor; the reference is
        /// stored, so later changes to the passed object show through.
        /// </summary>
        public ChartSeriesBuilder WithVisualOptions(ChartSeriesVisualOptions visualOptions)
        {
            this.Widget.VisualOptions = visualOptions;

            return this;
        }

        public ChartSeriesBuilder WithHideByDefault(bool hideByDefault = true)
        {
            this.Widget.HideByDefault = hideByDefault;

            return this;
        }

        public ChartSeriesBuilder WithDefaultSeriesContextInfo(string defaultSeriesContextInfo)
        {
            this.Widget.DefaultSeriesContextInfo = defaultSeriesContextInfo;

            return this;
        }
    }

    /// <summary>
    /// Settings of one chart series. Its own property defaults are the CLR ones (false, 0 and
    /// null), so an instance created without ChartSeriesBuilder is not shown in legend, grid,
    /// designer or overview and has no visual options.
    /// </summary>
    public class ChartSeriesConfiguration
    {
        public int AxisIndex { get; set; }

        public ScalarDataSource? DataSource { get; set; }

        public string? DisplayName { get; set; }

        public string? DisplayNameInLegend { get; set; }

        public bool Extendable { get; set; }

        public string? GridColumnHeaderValue { get; set; }

        public bool HideMarker { get; set; }

        public bool Readonly { get; set; }

        public bool Selectable { get; set; }

        public bool ShowInDesigner { get; set; }

        public bool ShowInGrid { get; set; }

        public bool ShowInLegend { get; set; }

        public bool ShowInOverview { get; set; }

        public ChartSeriesVisualOptions? VisualOptions { get; set; }

        public bool HideByDefault { get; set; }

        public string? DefaultSeriesContextInfo { get; set; }
    }
}
