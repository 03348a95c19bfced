/*
 * A layer that shows business objects of one linked entity type, selected by a stored filter
 * string, with brush, icon, color, title and tooltip properties. GetLayersWithEntity finds the
 * object layers that show a given entity. It queries the layers linked to the entity's type, then
 * parses each layer's ObjectFilter, runs it against that type and keeps the layer if the entity is
 * among the results. MapInfoEntity.GetMapsWithEntity builds on this to find maps.
 */
using System.Collections.Generic;
using System.Linq;

using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Extensions;
namespace Dalritor.Core.DataStruct.MapEntities
{
    public class ObjectLayerEntity : BaseLayerEntity
    {
        public const string Type = "ObjectLayer";

        /// <summary>
        /// Объектные слои должны быть самыми верхними
        /// </summary>
        public override int LayerPriority { get { return 3; } }

        public static IEnumerable<IEntity> GetLayersWithEntity(IModel model, IEntity mapObject, Expression filter, IEntityManager entityManager, IExpressionParsing expressionParsing)
        {
            // The object's own type is used both to match layers by name and to run each layer's
            // filter.
            var proceedingObjectType = mapObject.EntityType;
            var objectLayerType = model.GetEntityType(ObjectLayerEntity.Type);

            var result = new List<IEntity>();
            // Compares the layer's LinkedBusinessType with the object's type name; the literal
            // must stay equal to PropertyName.LinkedBusinessType.
            var linkedObjectTypePredicate = new EqualOpExpression(
                        new EntityPropertyExpression("LinkedBusinessType"),
                        new ConstantExpression(proceedingObjectType.Name));

            // A null filter leaves only the type predicate; otherwise both conditions must hold.
            var linkedObjectTypeFilter = filter == null ? (Expression)linkedObjectTypePredicate :
                                            new AndOpExpression(filter, linkedObjectTypePredicate);


            // Passes null as the third argument, where GetMaps passes the type together with its
            // subtypes.
            var layers = entityManager.GetEntities(objectLayerType, linkedObjectTypeFilter, null);

            foreach (var objectLayerEntity in layers)
            {
                // Entities that are not ObjectLayerEntity instances are skipped.
                var layer = objectLayerEntity as ObjectLayerEntity;
                if (layer == null) continue;
                // Each candidate layer costs one parse and one query over the object's type, so
                // the work grows with the number of layers linked to that type.
                var objectFilterInstance = expressionParsing.Parse(layer.ObjectFilter);
                var filteredObjects = entityManager.GetEntities(proceedingObjectType, objectFilterInstance, null);

                // The test depends on how the returned entities compare for equality with
                // mapObject.
                if (!filteredObjects.Contains(mapObject))
                    continue;

                result.Add(layer);
            }
            return result;
        }

        public ObjectLayerEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }

        /// <summary>
        /// One static descriptor per property, shared by all layer instances and assignable only
        /// from inside the assembly.
        /// </summary>
        public static IModelPropertyInfo ObjectBrushPropertyInfo
        {
            get;
            internal set;
        }

        public static IModelPropertyInfo LinkedBusinessTypePropertyInfo
        {
            get;
            internal set;
        }

        public static IModelPropertyInfo CoordinatePropertyNamePropertyInfo
        {
            get;
            internal set;
        }

        public static IModelPropertyInfo IconPropertyInfo
        {
            get;
            internal set;
        }

        public static IModelPropertyInfo TitlePropertyInfo
        {
            get;
            internal set;
        }

        public static IModelPropertyInfo TooltipPropertyInfo
        {
            get;
            internal set;
        }

        public static IModelPropertyInfo ObjectFilterPropertyInfo
        {
            get;
            internal set;
        }

        public static IModelPropertyInfo FillColorPropertyInfo
        {
            get;
            internal set;
        }

        public static IModelPropertyInfo BorderColorPropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// Inherits Opacity and Description from the base names; ObjectBrush uses the same text as
        /// MapInfoEntity.PropertyName.ObjectBrush.
        /// </summary>
        public new class PropertyName : BaseLayerEntity.PropertyName
        {
            public const string ObjectBrush = "ObjectBrush";
            public const string LinkedBusinessType = "LinkedBusinessType";
            public const string CoordinatePropertyName = "CoordinatePropertyName";
            public const string Icon = "Icon";
            public const string Title = "Title";
            public const string Tooltip = "Tooltip";
            public const string ObjectFilter = "ObjectFilter";
            public const string FillColor = "FillColor";
            public const string BorderColor = "BorderColor";
        }

        public BrushEntity ObjectBrush
        {
            get { return (BrushEntity)this[ObjectBrushPropertyInfo]; }
            set { this[ObjectBrushPropertyInfo] = value; }
        }

        /// <summary>
        /// Stored as an EntityType, while the query in GetLayersWithEntity compares it with a type
        /// name.
        /// </summary>
        public EntityType LinkedBusinessType
        {
            get { return (EntityType)this[LinkedBusinessTypePropertyInfo]; }
            set { this[LinkedBusinessTypePropertyInfo] = value; }
        }

        public string CoordinatePropertyName
        {
            get { return (string)this[CoordinatePropertyNamePropertyInfo]; }
            set { this[CoordinatePropertyNamePropertyInfo] = value; }
        }

        public string Icon
        {
            get { return (string)this[IconPropertyInfo]; }
            set { this[IconPropertyInfo] = value; }
        }

        public string Title
        {
            get { return (string)this[TitlePropertyInfo]; }
            set { this[TitlePropertyInfo] = value; }
        }

        public string Tooltip
        {
            get { return (string)this[TooltipPropertyInfo]; }
            set { this[TooltipPropertyInfo] = value; }
        }

        /// <summary>
        /// Expression text that GetLayersWithEntity parses through IExpressionParsing to select the
        /// objects this layer shows.
        /// </summary>
        public string ObjectFilter
        {
            get { return (string)this[ObjectFilterPropertyInfo]; }
            set { this[ObjectFilterPropertyInfo] = value; }
        }

        public string FillColor
        {
            get { return (string)this[FillColorPropertyInfo]; }
            set { this[FillColorPropertyInfo] = value; }
        }

        public string BorderColor
        {
            get { return (string)this[BorderColorPropertyInfo]; }
            set { this[BorderColorPropertyInfo] = value; }
        }
    }
}
