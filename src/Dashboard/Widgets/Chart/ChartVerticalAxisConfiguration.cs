/*
 * Settings of one chart vertical axis plus its fixed labels, each a title at an integer value;
 * Minimum and Maximum are nullable, so either bound can be left open.
 */
using System.Collections.Generic;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart
{
    public class ChartVerticalAxisConfiguration
    {
        public string? AlternateGridColor { get; set; }

        public bool IsAutoScale { get; set; }

        public bool IsCenteredOnData { get; set; }

        public bool IsLogarithmic { get; set; }

        public bool IsReverseAxis { get; set; }

        public bool IsZeroBased { get; set; }

        /// <summary>
        /// Not initialized in this class; ChartVerticalAxisBuilder creates the list, so an object
        /// created directly has null Labels until one is assigned.
        /// </summary>
        public ICollection<ChartVerticalAxisLabelConfiguration> Labels { get; set; }

        public int? Maximum { get; set; }

        public int? Minimum { get; set; }

        public string? QuantityId { get; set; }

        public ChartStackingType Stacking { get; set; }

        public string? Title { get; set; }
    }

    public class ChartVerticalAxisLabelConfiguration
    {
        public string? Title { get; set; }

        public int Value { get; set; }
    }
}
