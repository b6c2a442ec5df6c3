/*
 * Describes a labelled band on a chart's time axis between Start and End, with optional fill and
 * border colours and a border width.
 */
using System;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart
{
    public class ChartTimePlotBand
    {
        public string? BorderColor { get; set; }

        public int BorderWidth { get; set; }

        public string? Color { get; set; }

        public DateTime End { get; set; }

        public string? Label { get; set; }

        public DateTime Start { get; set; }
    }
}
