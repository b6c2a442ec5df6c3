/*
 * Describes a labelled line at one instant on a chart's time axis; its dash style is free text,
 * unlike the enum used by value plot lines.
 */
using System;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart
{
    public class ChartTimePlotLine
    {
        public string? Color { get; set; }
        
        public string? DashStyle { get; set; }

        public string? Label { get; set; }

        public int LineWidth { get; set; }

        public DateTime Value { get; set; }
    }
}
