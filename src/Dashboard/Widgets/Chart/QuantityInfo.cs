/*
 * Describes a measured quantity by id, name and symbol, with a list of labels, each pairing a
 * title with a numeric value. The list starts empty and can be filled but not replaced.
 */
using System;
using System.Collections.Generic;

namespace Lordetro.Em2s.Application.Dashboard.Widgets.Chart
{
    public class QuantityInfo
    {
        public QuantityInfo(Guid id, string name, string symbol)
        {
            this.Id = id;
            this.Name = name;
            this.Symbol = symbol;
            this.Labels = new List<QuantityLabel>();
        }

        public Guid Id { get; set; }

        public ICollection<QuantityLabel> Labels { get; }

        public string Name { get; set; }

        public string Symbol { get; set; }
    }

    public class QuantityLabel
    {
        public string? Title { get; set; }

        public double Value { get; set; }
    }
}
