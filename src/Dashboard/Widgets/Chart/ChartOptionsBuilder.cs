/*
 * Builds a ChartOptions through chained setters, starting from a fixed set of defaults. Each read
 * of DefaultChartOptionsBuilder creates a new builder, so separate chains share no state. Build
 * returns the same instance the setters mutate, so setter calls made after Build still change the
 * object already returned.
 */
namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart
{
    /// <summary>
    /// Provides a fluent API to build <see cref="ChartOptions"/>.
    /// </summary>
    public class ChartOptionsBuilder
    {
        /// <summary>
        /// The one options instance that every setter writes to and that Build hands out.
        /// </summary>
        private readonly ChartOptions chartOptions = new();

        /// <summary>
        /// Defaults: real-time zoom mode with controls hidden and centred; overview, both
        /// crosshairs, zoom, forecast zone, invalid data, point selection, chart window and
        /// real-time legend values off; tooltip rendered outside, legend, axis, group adding and
        /// legend context information on. EnableAddToCart and EnableTooltipSplit keep whatever
        /// ChartOptions starts with.
        /// </summary>
        private ChartOptionsBuilder()
        {
            this.chartOptions.ZoomControlsMode = ChartZoomControlsMode.RealTime;
            this.chartOptions.ZoomControlsPosition = ChartZoomControlsPosition.Hide;
            this.chartOptions.ZoomControlsAlign = ChartZoomControlsAlign.Center;
            this.chartOptions.OverviewVisibility = ChartOverviewVisibility.Hidden;
            this.chartOptions.EnableTimeCrosshair = false;
            this.chartOptions.EnableValueCrosshair = false;
            this.chartOptions.EnableZoom = false;
            this.chartOptions.EnableTooltip = true;
            this.chartOptions.EnableTooltipRenderOutside = true;
            this.chartOptions.ShowCrosshairLabelInTimeAxis = false;
            this.chartOptions.ShowForecastZone = false;
            this.chartOptions.ShowLegend = true;
            this.chartOptions.ShowAxis = true;
            this.chartOptions.ShowInvalidData = false;
            this.chartOptions.EnablePointSelection = false;
            this.chartOptions.CanAddGroup = true;
            this.chartOptions.EnableLegendContextInformation = true;
            this.chartOptions.EnableChartWindow = false;
            this.chartOptions.ShowRealTimeValueInLegend = false;
        }

        /// <summary>
        /// A property rather than a cached instance, so every read returns a fresh builder with the
        /// constructor defaults.
        /// </summary>
        public static ChartOptionsBuilder DefaultChartOptionsBuilder => new();

        /// <summary>
        /// Each setter overwrites one field and returns this builder, so calls chain and the last
        /// call for a field wins.
        /// </summary>
        public ChartOptionsBuilder WithZoomControlsMode(ChartZoomControlsMode chartZoomControlsMode)
        {
            this.chartOptions.ZoomControlsMode = chartZoomControlsMode;
            return this;
        }

        public ChartOptionsBuilder WithZoomControlsPosition(ChartZoomControlsPosition chartZoomControlsPosition)
        {
            this.chartOptions.ZoomControlsPosition = chartZoomControlsPosition;
            return this;
        }

        public ChartOptionsBuilder WithZoomControlsAlign(ChartZoomControlsAlign chartZoomControlsAlign)
        {
            this.chartOptions.ZoomControlsAlign = chartZoomControlsAlign;
            return this;
        }

        public ChartOptionsBuilder WithOverviewVisibility(ChartOverviewVisibility overviewVisibility)
        {
            this.chartOptions.OverviewVisibility = overviewVisibility;
            return this;
        }

        public ChartOptionsBuilder WithEnableTimeCrosshair(bool enableTimeCrosshair)
        {
            this.chartOptions.EnableTimeCrosshair = enableTimeCrosshair;
            return this;
        }

        public ChartOptionsBuilder WithEnableValueCrosshair(bool enableValueCrosshair)
        {
            this.chartOptions.EnableValueCrosshair = enableValueCrosshair;
            return this;
        }

        public ChartOptionsBuilder WithEnableZoom(bool enableZoom)
        {
            this.chartOptions.EnableZoom = enableZoom;
            return this;
        }

        public ChartOptionsBuilder WithEnableTooltip(bool enableTooltip)
        {
            this.chartOptions.EnableTooltip = enableTooltip;
            return this;
        }

        public ChartOptionsBuilder WithEnableTooltipRenderOutside(bool enableTooltipRenderOutside)
        {
            this.chartOptions.EnableTooltipRenderOutside = enableTooltipRenderOutside;
            return this;
        }

        public ChartOptionsBuilder WithShowCrosshairLabelInTimeAxis(bool showCrosshairLabelInTimeAxis)
        {
            this.chartOptions.ShowCrosshairLabelInTimeAxis = showCrosshairLabelInTimeAxis;
            return this;
        }

        public ChartOptionsBuilder WithShowForecastZone(bool showForecastZone)
        {
            this.chartOptions.ShowForecastZone = showForecastZone;
            return this;
        }

        public ChartOptionsBuilder WithShowLegend(bool showLegend)
        {
            this.chartOptions.ShowLegend = showLegend;
            return this;
        }

        public ChartOptionsBuilder WithShowAxis(bool showAxis)
        {
            this.chartOptions.ShowAxis = showAxis;
            return this;
        }

        public ChartOptionsBuilder WithShowInvalidData(bool showInvalidData)
        {
            this.chartOptions.ShowInvalidData = showInvalidData;
            return this;
        }

        public ChartOptionsBuilder WithEnablePointSelection(bool enablePointSelection)
        {
            this.chartOptions.EnablePointSelection = enablePointSelection;
            return this;
        }

        public ChartOptionsBuilder WithCanAddGroup(bool canAddGroup)
        {
            this.chartOptions.CanAddGroup = canAddGroup;
            return this;
        }

        /// <summary>
        /// This and the other nullable setters store null as given instead of turning it into
        /// false, leaving the meaning of null to whatever reads the options.
        /// </summary>
        public ChartOptionsBuilder WithEnableAddToCart(bool? enableAddToCart)
        {
            this.chartOptions.EnableAddToCart = enableAddToCart;
            return this;
        }


        /// <summary>
        /// The constructor sets this to true; passing null replaces that default with null.
        /// </summary>
        public ChartOptionsBuilder WithEnableLegendContextInformation(bool? enableLegendContextInformation)
        {
            this.chartOptions.EnableLegendContextInformation = enableLegendContextInformation;
            return this;
        }
        
        /// <summary>
        /// The constructor sets this to false.
        /// </summary>
        public ChartOptionsBuilder WithEnableChartWindow(bool? enableChartWindow)
        {
            this.chartOptions.EnableChartWindow = enableChartWindow;
            return this;
        }

        public ChartOptionsBuilder WithShowRealTimeValueInLegend(bool showRealTimeValueInLegend)
        {
            this.chartOptions.ShowRealTimeValueInLegend = showRealTimeValueInLegend;
            return this;
        }
        
        /// <summary>
        /// Override the chart option to enable tooltip split
        /// </summary>
        /// <param name="enableTooltipSplit">If set to true will enable the tooltip split, and set it to false otherwise</param>
        public ChartOptionsBuilder WithEnableTooltipSplit(bool? enableTooltipSplit)
        {
            this.chartOptions.EnableTooltipSplit = enableTooltipSplit;
            return this;
        }

        /// <summary>
        /// Returns the live instance, not a copy, so calling Build twice gives the same object.
        /// </summary>
        public ChartOptions Build()
        {
            return this.chartOptions;
        }
    }
}
