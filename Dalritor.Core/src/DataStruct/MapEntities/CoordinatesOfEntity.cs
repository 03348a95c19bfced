/*
 * A geographic point whose latitude and longitude are nullable doubles read through the inherited
 * property indexer, with ToString giving a short text form.
 */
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
    public class CoordinatesOfEntity : MapShapeEntity
    {
        public const string Type = "GeoCoordinates";

        /// <summary>
        /// Inherits the shape names through the base class; Longitude and Latitude are upper-case,
        /// unlike the other names in these classes.
        /// </summary>
        public new class PropertyName : MapShapeEntity.PropertyName
        {
            public const string Longitude = "LONGITUDE";
            public const string Latitude = "LATITUDE";
        }

        /// <summary>
        /// Null parts become empty text: lat 55.75 and lon 37.62 give "55.75, 37.62", and both null
        /// give ", ". The numbers follow the current culture, so a comma decimal separator yields
        /// "55,75, 37,62".
        /// </summary>
        public override string ToString()
        {
            return Latitude + ", " + Longitude;
        }

        public CoordinatesOfEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }

        public static IModelPropertyInfo LongitudePropertyInfo
        {
            get;
            internal set;
        }

        public static IModelPropertyInfo LatitudePropertyInfo
        {
            get;
            internal set;
        }

        /// <summary>
        /// Unboxing needs the stored value to be null or a boxed double.
        /// </summary>
        public double? Longitude
        {
            get { return (double?)this[LongitudePropertyInfo]; }
            set { this[LongitudePropertyInfo] = value; }
        }

        public double? Latitude
        {
            get { return (double?)this[LatitudePropertyInfo]; }
            set { this[LatitudePropertyInfo] = value; }
        }
    }
}
