/*
 * A rectangle given by two stored corner points; the other two corners are not stored but derived
 * by combining the coordinates of the stored ones.
 */
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions;
using Dalritor.Core.DataStruct.StandardEntities;

namespace Dalritor.Core.DataStruct.MapEntities
{
    public class MapRectangleEntity : MapShapeEntity
    {
        public const string Type = "GeoRectangle";

        public new class PropertyName : MapShapeEntity.PropertyName
        {
            public const string TopLeftPoint = "TopLeftPoint";
            public const string BottomRightPoint = "BottomRightPoint";
        }

        public MapRectangleEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }

        public static IModelPropertyInfo TopLeftPointPropertyInfo
        {
            get;
            internal set;
        }

        public static IModelPropertyInfo BottomRightPointPropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// Stored corner; the derived TopRight and BottomLeft values read from it.
        /// </summary>
        public CoordinatesOfEntity TopLeftPoint
        {
            get { return (CoordinatesOfEntity)this[TopLeftPointPropertyInfo]; }
            set { this[TopLeftPointPropertyInfo] = value; }
        }

        public CoordinatesOfEntity BottomRightPoint
        {
            get { return (CoordinatesOfEntity)this[BottomRightPointPropertyInfo]; }
            set { this[BottomRightPointPropertyInfo] = value; }
        }

        /// <summary>
        /// Each derived corner takes its longitude from one stored point and its latitude from the
        /// other. For example, top-left (lat 55.8, lon 37.5) and bottom-right (lat 55.7, lon 37.7)
        /// give top-right (55.8, 37.7) and bottom-left (55.7, 37.5). Both stored points must be
        /// set, because a null point makes these getters throw NullReferenceException.
        /// </summary>
        public double? TopRightLongitude
        {
            get { return BottomRightPoint.Longitude; }
        }

        public double? TopRightLatitude
        {
            get { return TopLeftPoint.Latitude; }
        }

        public double? BottomLeftLongitude
        {
            get { return TopLeftPoint.Longitude; }
        }

        public double? BottomLeftLatitude
        {
            get { return BottomRightPoint.Latitude; }
        }
    }
}
