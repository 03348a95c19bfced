/*
 * Base for geographic shapes. Its static helpers find the shape stored on any entity by scanning
 * the entity's type for a property whose type is, or derives from, the shape type, in the same way
 * as the map lookup in MapInfoEntity.
 */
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
    public class MapShapeEntity : RootAdditional
    {
        public const string Type = "GeoShape";

        /// <summary>
        /// Empty; it lets subclasses derive their own PropertyName and still reach the inherited
        /// names.
        /// </summary>
        public new class PropertyName : RootAdditional.PropertyName
        {

        }

        /// <summary>
        /// Returns null when no such property exists or when its value is not a MapShapeEntity.
        /// </summary>
        public static MapShapeEntity GetEntityCoordinates(IEntity proceedingEntity)
        {
            var propertyName = GetCoordinatesPropertyName(proceedingEntity.EntityType);
            if (!propertyName.IsNullOrEmpty())
                return proceedingEntity[propertyName] as MapShapeEntity;
            return null;
        }

        public static string GetCoordinatesPropertyName(EntityType entityType)
        {
            var coordinateProperty =
                entityType.GetProperties(true)
                    .FirstOrDefault(
                        p => p.PropertyType.GetBaseTypesAndSelf(true).Any(t => t.Name == MapShapeEntity.Type));
            // Null when no property matches; when several match, the first one found wins. For
            // example, a property Location whose type has GeoShape in its base chain gives
            // "Location".
            return coordinateProperty?.Name;
        }

        public MapShapeEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }

    }
}
