/*
 * A polygon shape whose vertices are an array of coordinate points, exposed both as the raw array
 * and as a sequence that is never null.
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

namespace Dalritor.Core.DataStruct.MapEntities
{
    public class MapPolygoneEntity : MapShapeEntity
    {
        public const string Type = "GeoPolygone";

        public new class PropertyName : MapShapeEntity.PropertyName
        {
            public const string PointsArray = "Points";
        }

        public MapPolygoneEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }

        /// <summary>
        /// Static descriptor shared by all polygons; PointsArray reads through it while the Points
        /// setter does not.
        /// </summary>
        public static IModelPropertyInfo PointsArrayPropertyInfo
        {
            get;
            internal set;
        }

        public IArrayType<CoordinatesOfEntity> PointsArray
        {
            get { return (IArrayType<CoordinatesOfEntity>)this[PointsArrayPropertyInfo]; }
        }

        /// <summary>
        /// Returns an empty sequence in place of a missing array, so callers can loop without a
        /// null check. The setter writes through the string key "Points", which must stay equal to
        /// PropertyName.PointsArray, rather than through PointsArrayPropertyInfo.
        /// </summary>
        public IEnumerable<CoordinatesOfEntity> Points
        {
            get { return PointsArray ?? Enumerable.Empty<CoordinatesOfEntity>(); }
            set { this["Points"] = value; }
        }
    }
}
