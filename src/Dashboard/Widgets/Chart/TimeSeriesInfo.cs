/*
 * Describes a time series by id and name, with an optional description and the quantity it
 * measures, when known.
 */
using System;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart
{
    public class TimeSeriesInfo
    {
        public TimeSeriesInfo(Guid id, string name)
        {
            this.Id = id;
            this.Name = name;
        }

        public string? Description { get; set; }

        public Guid Id { get; set; }

        public string Name { get; set; }
        public QuantityInfo? Quantity { get; set; }
    }
}
