/*
 * Builds the default description of a report time series from a hierarchy node view, an optional
 * quantity and an optional report unit. The public method fills the name, entity details, unit,
 * precision, path and identifiers. It asks the private helper for the parent entity, which is
 * found either through the node's own entity or through the parent node.
 */
using Microsoft.Extensions.Logging;
using FendaVia.Em2s;
using FendaVia.Em2s.Hierarchies;

namespace Lordetro.Em2s.Application.Reporting
{
    public static class ReportDataSourceHelper
    {
        public static ReportTimeSeriesDescription CreateDefaultReportTimeSeriesDescription(HierarchyNodeView dataSourceNodeView, Quantity? quantity = null, Unit? reportUnit = null)
        {
            ValidationHelper.IsNotNull(dataSourceNodeView, nameof(dataSourceNodeView));

            var node = dataSourceNodeView.Node as EntityHierarchyNode;

            var parent = GetParentDescription(dataSourceNodeView);

            // Unit symbol precedence is the explicit report unit, then the quantity's configured
            // display unit, then the quantity's displayed symbol; it stays null when none is
            // available.
            string? displayUnitSymbol = reportUnit?.Symbol ?? quantity?.DisplayConfiguration?.DisplayUnit?.Symbol ?? quantity?.DisplayedSymbol;
            
            // Two decimal places are used whenever there is no quantity, no display configuration
            // or no configured value.
            int decimalDigitsCount = quantity?.DisplayConfiguration?.DecimalPlaces ?? 2;

            string path = dataSourceNodeView.GetAncestors().FullName ?? string.Empty;
            // Each " > " separator becomes a backslash, so an ancestor name "Site > Building"
            // yields the path "Site\Building".
            path = path.Replace(" > ", "\\");

            // ReportUnitId follows the same precedence as the symbol except that it has no
            // displayed-symbol fallback, so it can be null while a symbol is still set.
            return new ReportTimeSeriesDescription(
                Name: dataSourceNodeView.Name,
                Description: node?.Entity.Description,
                Mnemonic: node?.Entity.Mnemonic,
                UnitSymbol: displayUnitSymbol,
                Quantity: quantity?.Name,
                Path: path,
                Parent: parent,
                DecimalPlaces: decimalDigitsCount,
                QuantityId: quantity?.Id.ToString(),
                StorageUnitId: quantity?.Unit?.Id.ToString(),
                ReportUnitId: reportUnit?.Id.ToString() ?? quantity?.DisplayConfiguration?.DisplayUnit?.Id.ToString());
        }

        private static ReportTimeSeriesParentDescription? GetParentDescription(HierarchyNodeView dataSourceNodeView)
        {
            var node = dataSourceNodeView.Node as EntityHierarchyNode;
            IEntityBase? parent = null;

            // An entity node takes its parent from the entity's own Parent, while any other node
            // falls back to the entity of its parent node in the view.
            if (node != null)
            {
                parent = node?.Entity?.Parent;
            }
            else
            {
                parent = (dataSourceNodeView.Parent.Node as EntityHierarchyNode)?.Entity;
            }

            if (parent == null)
            {
                return null;
            }

            // The title comes from the parent's runtime type, so subclasses of one entity type can
            // report different titles.
            var title = EntityReflectionHelpers.GetLocalizableDisplayName(parent.GetType());
            return new ReportTimeSeriesParentDescription(parent.Name, 
                title, 
                parent.Description, 
                parent.Mnemonic);
        }
    }
}
