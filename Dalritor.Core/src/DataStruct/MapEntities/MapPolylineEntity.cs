/*
 * A line shape built from an array of coordinate points; it mirrors the polygon class, offering
 * the raw array and a null-safe sequence.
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
    public class MapPolylineEntity : MapShapeEntity
    {
        public const string Type = "GeoPolyline";

        public new class PropertyName : MapShapeEntity.PropertyName
        {
            public const string PointsArray = "Points";
        }

        public MapPolylineEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }

        public static IModelPropertyInfo PointsArrayPropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// Null when no array is stored; Points covers that case.
        /// </summary>
        public IArrayType<CoordinatesOfEntity> PointsArray
        {
            get { return (IArrayType<CoordinatesOfEntity>)this[PointsArrayPropertyInfo]; }
        }

        /// <summary>
        /// Falls back to Enumerable.Empty when PointsArray is null. The setter uses the literal key
        /// "Points", which matches PropertyName.PointsArray; renaming one without the other would
        /// send reads and writes to different keys.
        /// </summary>
        public IEnumerable<CoordinatesOfEntity> Points
        {
            get { return PointsArray ?? Enumerable.Empty<CoordinatesOfEntity>(); }
            set { this["Points"] = value; }
        }
    }
}
