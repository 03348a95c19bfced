/*
 * Describes a map: its layer list, brush, starting center point and zoom, a default flag and a
 * category, each read through a static property descriptor. The static helpers find maps in three
 * ways. GetMaps queries entities of the map type and its subtypes. GetEntityMapInfo finds the map
 * an arbitrary entity points to by scanning its type for a property of map type. GetMapsWithEntity
 * joins the object layers that show an entity with the maps that list those layers.
 */
using System.Collections.Generic;
using System.Linq;

using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Extensions;
namespace Dalritor.Core.DataStruct.MapEntities
{
    public class MapInfoEntity : BaseEntity
    {
        public const string Type = "MapInfo";

        /// <summary>
        /// Resolves the model type named by Type and passes it to the entity manager together with
        /// its child types, so entities of derived map types are included.
        /// </summary>
        public static IEnumerable<IEntity> GetMaps(IModel model, Expression filter, IEntityManager entityManager)
        {
            var mapInfoType = model.GetEntityType(Type);
            return entityManager.GetEntities(mapInfoType, filter, mapInfoType.GetChildTypesAndSelf());
        }

        /// <summary>
        /// Returns null when the entity's type has no map-typed property, and also when the stored
        /// value is not a MapInfoEntity, because the as cast yields null.
        /// </summary>
        public static MapInfoEntity GetEntityMapInfo(IEntity proceedingEntity)
        {
            var propertyName = GetMapInfoPropertyName(proceedingEntity.EntityType);
            if (!propertyName.IsNullOrEmpty())
                return proceedingEntity[propertyName] as MapInfoEntity;
            return null;
        }

        /// <summary>
        /// Property types are matched through their whole base chain, so a property whose type
        /// derives from the map type also counts. When several properties match, the first one in
        /// enumeration order wins. For example, a property Map whose type has MapInfo in its base
        /// chain returns "Map".
        /// </summary>
        public static string GetMapInfoPropertyName(EntityType entityType)
        {
            var mapInfoProperty =
                entityType.GetProperties(true)
                    .FirstOrDefault(
                        p => p.PropertyType.GetBaseTypesAndSelf(true).Any(t => t.Name == MapInfoEntity.Type));
            if (mapInfoProperty == null) return null;
            return mapInfoProperty.Name;
        }

        /// <summary>
        /// The same filter narrows both the layer query and the map query.
        /// </summary>
        public static IEnumerable<IEntity> GetMapsWithEntity(IModel model, IEntity mapObject, Expression filter, IEntityManager entityManager, IExpressionParsing expressionParsing)
        {
            var result = new List<IEntity>();

            var layers = ObjectLayerEntity.GetLayersWithEntity(model, mapObject, filter, entityManager, expressionParsing);
            var maps = GetMaps(model, filter, entityManager);

            // Materialized once so the loop over layers does not run the query again for each
            // layer.
            var mapsArray = maps as IEntity[] ?? maps.ToArray();
            foreach (var layerEntity in layers)
            {
                var layer = layerEntity as ObjectLayerEntity;
                if (layer == null) continue;

                // A map is added once for each matching layer it lists, so a map that holds two
                // such layers appears twice in the result.
                foreach (var mapEntity in mapsArray.OfType<MapInfoEntity>().Where(m => m.Layers.Contains(layer)))
                {
                    result.Add(mapEntity);
                }
            }
            return result;
        }

        public static IModelPropertyInfo LayersPropertyInfo
        {
            get;
            internal set;
        }

        public static IModelPropertyInfo ObjectBrushPropertyInfo
        {
            get;
            internal set;
        }

        public static IModelPropertyInfo InitialCenterPointPropertyInfo
        {
            get;
            internal set;
        }

        public static IModelPropertyInfo InitialZoomLevelPropertyInfo
        {
            get;
            internal set;
        }

        public static IModelPropertyInfo IsDefaultPropertyInfo
        {
            get;
            internal set;
        }

        public static IModelPropertyInfo CategoryPropertyInfo
        {
            get;
            internal set;
        }

        public class PropertyName
        {
            public const string Layers = "Layers";
            public const string ObjectBrush = "ObjectBrush";
            public const string InitialCenterPoint = "InitialCenterPoint";
            public const string InitialZoomLevel = "InitialZoomLevel";
            public const string IsDefault = "IsDefault";
            public const string Category = "Category";
        }

        public MapInfoEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }

        /// <summary>
        /// Has no setter, so this class offers no way to replace the stored array.
        /// </summary>
        public IArrayType<BaseLayerEntity> Layers
        {
            get { return (IArrayType<BaseLayerEntity>)this[LayersPropertyInfo]; }
        }

        public BrushEntity ObjectBrush
        {
            get { return (BrushEntity)this[ObjectBrushPropertyInfo]; }
            set { this[ObjectBrushPropertyInfo] = value; }
        }

        public CoordinatesOfEntity InitialCenterPoint
        {
            get { return (CoordinatesOfEntity)this[InitialCenterPointPropertyInfo]; }
            set { this[InitialCenterPointPropertyInfo] = value; }
        }

        public int? InitialZoomLevel
        {
            get { return (int?)this[InitialZoomLevelPropertyInfo]; }
            set { this[InitialZoomLevelPropertyInfo] = value; }
        }

        public bool? IsDefault
        {
            get { return (bool?)this[IsDefaultPropertyInfo]; }
            set { this[IsDefaultPropertyInfo] = value; }
        }

        public string Category
        {
            get { return (string)this[CategoryPropertyInfo]; }
            set { this[CategoryPropertyInfo] = value; }
        }
    }
}
