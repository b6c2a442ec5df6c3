/*
 * Builds workspace hierarchy nodes from entities and can grow, under an entity node, a subtree of
 * the time series found on that entity by reflection. AddChildrenTimeSeries first walks the
 * entity's data-member properties recursively, then each of its attached properties. Embedded
 * scalar time series references become entity nodes, and nested objects and collections become
 * named group nodes. A group node is kept only if an entity node sits somewhere below it, so
 * branches without time series are dropped. A time series node gets a data source only when the
 * series is a ScalarTimeSeries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using FendaVia.Em2s;
using FendaVia.Em2s.Execution;
using FendaVia.Em2s.Extensions;
using FendaVia.Em2s.Hierarchies;
using FendaVia.Em2s.TimeSeries;
using Lordetro.Em2s.Application.TimeSeries;

namespace Lordetro.Em2s.Application.Hierarchy
{
    /// <summary>
    /// Contains extension methods that improve the functionality of the <see cref="WorkspaceEntityHierarchyNode" /> class
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class WorkspaceEntityHierarchyNodeExtensions
    {
        /// <summary>
        /// This method is used to create a rich hierarchy, where the entity attached is a location
        /// contains multiple mviews, and each mview contributes to different nodes in the hierarchy.
        /// At the end, the child of the node is a unique node, where its entity is changed with the attached time series.
        /// It is not recommended to use the extension method head for attached time series.
        /// Create instead the attached time series node.
        /// </summary>
        [Obsolete("because ignores reference nodes")]
        public static WorkspaceEntityHierarchyNode AddChildrenTimeSeries(this WorkspaceEntityHierarchyNode node,
            IEntityStore entityStore)
        {
            // A node without an entity is returned unchanged.
            if (node.Entity != null)
            {
                // Nested time series are appended before the attached-property groups, so they
                // come first among the new children.
                AddNestedTimeSeries(node);
                AddTimeSeriesFromAttachedProperties(node);
            }

            return node;
        }

        /// <summary>
        /// Creates a hierarchy node from an entity
        /// </summary>
        /// <param name="entity">The target entity</param>
        /// <param name="name">The name used tp render the node</param>
        public static WorkspaceEntityHierarchyNode CreateWorkspaceEntityHierarchyNode(this EntityBase entity,
            LocalizableString? name = null)
        {
            // Only time series can carry a data source, and CreateDataSource returns null for any
            // series that is not scalar.
            if (entity is TimeSeriesBase timeSeries)
            {
                return new WorkspaceEntityHierarchyNode(timeSeries, CreateDataSource(timeSeries), name);
            }

            return new WorkspaceEntityHierarchyNode(entity, null, name);
        }

        /// <summary>
        /// Creates hierarchy nodes from entities
        /// </summary>
        /// <param name="entities">List of target entities</param>
        public static IEnumerable<WorkspaceEntityHierarchyNode> CreateWorkspaceEntityHierarchyNodes(
            this IEnumerable<EntityBase> entities)
        {
            // Null entries are skipped, and the query is deferred, so each enumeration creates
            // fresh node instances.
            return entities
                .Where(entity => entity != null)
                .Select(entity => CreateWorkspaceEntityHierarchyNode(entity));
        }

        private static void AddNestedTimeSeries(this WorkspaceEntityHierarchyNode node)
        {
            AddNestedTimeSeries(node, node.Entity);
        }

        /// <summary>
        /// Recursive: first adds the embedded series this object references directly, then searches
        /// its complex data-member properties, using a group node as the parent for each property.
        /// </summary>
        private static void AddNestedTimeSeries(HierarchyNode node, object @object)
        {
            foreach (var timeSeries in GetTimeSeriesPropertiesInstances(@object))
            {
                var timeSeriesNode = CreateWorkspaceEntityHierarchyNode(timeSeries);

                // A series already present as an entity child of this node (compared with ==) is
                // not appended again, so repeated calls do not duplicate it.
                if (!node.Children.OfType<EntityHierarchyNode>().Any(a => a.Entity == timeSeriesNode.Entity))
                {
                    node.AppendChild(timeSeriesNode);
                }
            }

            // Primitives, entities, references and attached-property collections are not descended
            // into; references are read by GetTimeSeriesPropertiesInstances and attached
            // properties by AddTimeSeriesFromAttachedProperties.
            foreach (var property in ReflectionHelper.GetProperties(@object.GetType())
                         .Where(p => p.IsDataMember()
                                     && !p.PropertyType.IsPrimitive
                                     && !typeof(EntityBase).IsAssignableFrom(p.PropertyType)
                                     && !typeof(Collection<AttachedProperty>).IsAssignableFrom(p.PropertyType)
                                     && !p.PropertyType.IsEntityReferenceCollection()
                                     && !p.PropertyType.IsReference()))
            {
                var value = property.GetValue(@object);

                if (value != null)
                {
                    // Each property gets its own group node, named by the property's display name,
                    // with a new Guid.
                    var propertyNode = new WorkspaceHierarchyNode(property.GetLocalizableDisplayName(), Guid.NewGuid());

                    if (property.PropertyType.IsCollection())
                    {
                        // Time series items in a collection become direct children of the group;
                        // any other item is searched recursively with the group as its parent.
                        foreach (var item in (IEnumerable) value)
                        {
                            if (item is TimeSeriesBase timeSeries)
                            {
                                propertyNode.AppendChild(CreateWorkspaceEntityHierarchyNode(timeSeries));
                            }
                            else
                            {
                                AddNestedTimeSeries(propertyNode, item);
                            }
                        }
                    }
                    else
                    {
                        AddNestedTimeSeries(propertyNode, value);
                    }


                    // Prunes empty groups: an object holding only numbers and strings adds nothing
                    // to the tree.
                    if (!propertyNode.HasEntityNodeChildren())
                    {
                        continue;
                    }

                    node.AppendChild(propertyNode);
                }
            }
        }

        private static void AddTimeSeriesFromAttachedProperties(WorkspaceEntityHierarchyNode node)
        {
            // AttachedProperties must not be null, or the foreach throws.
            foreach (var attachedProperty in node.Entity.AttachedProperties!)
            {
                // Groups for attached properties are named by the attached property type's display
                // name, not by a property name.
                var propertyNode = new WorkspaceHierarchyNode(
                    attachedProperty.GetType().GetLocalizableDisplayName(),
                    Guid.NewGuid());

                AddNestedTimeSeries(propertyNode, attachedProperty);

                if (propertyNode.HasEntityNodeChildren())
                {
                    node.AppendChild(propertyNode);
                }
            }
        }

        private static ScalarTimeSeriesDataSource? CreateDataSource(TimeSeriesBase series)
        {
            if (series is ScalarTimeSeries scalarts)
            {
                return new ScalarTimeSeriesDataSource(scalarts);
            }

            return null;
        }

        private static IEnumerable<TimeSeriesBase> GetTimeSeriesPropertiesInstances(object @object)
        {
            foreach (var propertyInfo in EntityReflectionHelpers.GetProperties(@object.GetType()))
            {
                // Only EntityReference<ScalarTimeSeries> data members count, and only references
                // that are embedded and hold an instance yield a series.
                if (typeof(EntityReference<ScalarTimeSeries>).IsAssignableFrom(propertyInfo.PropertyType)
                    && propertyInfo.IsDataMember())
                {
                    var reference = (EntityReference<ScalarTimeSeries>) propertyInfo.GetValue(@object);

                    if (reference != null && reference.IsEmbedded && reference.Instance != null)
                    {
                        yield return reference.Instance;
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search that returns true as soon as a WorkspaceEntityHierarchyNode is found
        /// at any depth.
        /// </summary>
        private static bool HasEntityNodeChildren(this HierarchyNode objectNode)
        {
            foreach (var propertyNode in objectNode.Children)
            {
                if (propertyNode is WorkspaceEntityHierarchyNode
                    || HasEntityNodeChildren(propertyNode))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
