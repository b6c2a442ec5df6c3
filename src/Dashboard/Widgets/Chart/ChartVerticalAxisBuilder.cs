/*
 * Builds a vertical axis configuration through chained setters, starting from defaults set in the
 * private constructor. The ChartVerticalAxis property creates a new builder on each read. Labels
 * are appended rather than replaced, while every other setter overwrites one field and returns the
 * builder.
 */
using System.Collections.Generic;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart
{
    public class ChartVerticalAxisBuilder : WidgetBaseBuilder<ChartVerticalAxisConfiguration>
    {
        /// <summary>
        /// Defaults: autoscaled, range 0 to 1, not zero-based, reversed or logarithmic, no stacking
        /// and an empty label list. IsCenteredOnData, title, quantity and alternate grid colour are
        /// not set here.
        /// </summary>
        private ChartVerticalAxisBuilder()
        {
            this.Widget.IsAutoScale = true;
            this.Widget.Minimum = 0;
            this.Widget.Maximum = 1;
            this.Widget.IsZeroBased = false;
            this.Widget.IsReverseAxis = false;
            this.Widget.IsLogarithmic = false;
            this.Widget.Stacking = ChartStackingType.None;
            this.Widget.Labels = new List<ChartVerticalAxisLabelConfiguration>();
        }

        public static ChartVerticalAxisBuilder ChartVerticalAxis => new();

        /// <summary>
        /// Appends in argument order and keeps duplicates; calling it twice adds both sets, and
        /// calling it with no arguments changes nothing.
        /// </summary>
        public ChartVerticalAxisBuilder AddLabels(params ChartVerticalAxisLabelConfiguration[] labels)
        {
            foreach (var chartVerticalAxisLabelConfiguration in labels)
            {
                this.Widget.Labels.Add(chartVerticalAxisLabelConfiguration);
            }

            return this;
        }

        public ChartVerticalAxisBuilder WithAlternateGridColor(string alternateGridColor)
        {
            this.Widget.AlternateGridColor = alternateGridColor;

            return this;
        }

        public ChartVerticalAxisBuilder WithAutoScale(bool isAutoScale = true)
        {
            this.Widget.IsAutoScale = isAutoScale;

            return this;
        }

        public ChartVerticalAxisBuilder WithIsCenteredOnData(bool isCenteredOnData = true)
        {
            this.Widget.IsCenteredOnData = isCenteredOnData;

            return this;
        }

        public ChartVerticalAxisBuilder WithIsLogarithmic(bool isLogarithmic = true)
        {
            this.Widget.IsLogarithmic = isLogarithmic;

            return this;
        }

        public ChartVerticalAxisBuilder WithIsReverseAxis(bool isReverseAxis = true)
        {
            this.Widget.IsReverseAxis = isReverseAxis;

            return this;
        }

        public ChartVerticalAxisBuilder WithIsZeroBased(bool isZeroBased = true)
        {
            this.Widget.IsZeroBased = isZeroBased;

            return this;
        }

        /// <summary>
        /// Null clears the constructor's maximum of 1; no ordering against Minimum is checked here.
        /// </summary>
        public ChartVerticalAxisBuilder WithMaximum(int? maximum)
        {
            this.Widget.Maximum = maximum;

            return this;
        }

        /// <summary>
        /// Null clears the constructor's minimum of 0.
        /// </summary>
        public ChartVerticalAxisBuilder WithMinimum(int? minimum)
        {
            this.Widget.Minimum = minimum;

            return this;
        }

        public ChartVerticalAxisBuilder WithQuantityId(string? quantityId)
        {
            this.Widget.QuantityId = quantityId;

            return this;
        }

        /// <summary>
        /// Sets Stacking, which the constructor sets to None.
        /// </summary>
        public ChartVerticalAxisBuilder WithStaking(ChartStackingType stacking)
        {
            this.Widget.Stacking = stacking;

            return this;
        }

        public ChartVerticalAxisBuilder WithTitle(string? title)
        {
            this.Widget.Title = title;

            return this;
        }
    }
}
