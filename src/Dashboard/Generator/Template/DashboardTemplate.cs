using System.Collections.Generic;

namespace Lordetro.Em2s.Application.Dashboard.Generator.Template
{
    /// <summary>
    /// Attributes and Pages start empty; GridOptions has no default and stays null until set.
    /// </summary>
    public class DashboardTemplate
    {
        public DashboardTemplate()
        {
            this.Attributes = new Dictionary<string, object>();
            this.Pages = new List<PageTemplateBase>();
        }

        public IDictionary<string, object> Attributes { get; set; }

        public ICollection<PageTemplateBase> Pages { get; set; }

        public GridOptionsTemplateBase GridOptions { get; set; }
        
        public DashboardTimeMode DashboardTimeMode { get; init; }

        public string? ObservedPeriodDuration { get; init; }
    }
}
