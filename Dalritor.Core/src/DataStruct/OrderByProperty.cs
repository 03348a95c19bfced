/*
 * Describes one sort key: a combined property plus a direction that defaults to ascending.
 * Instances are built from a runtime property or from property names resolved on an entity type,
 * and they compare equal by property alone.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Описывает сортировку по свойству
    /// </summary>
    public class OrderByProperty
    {
        private readonly CombinedEntityPropertyInfo _property;

        public OrderByProperty(CombinedEntityPropertyInfo property, SortDirection direction = SortDirection.Ascending)
        {
            _property = property;
            Direction = direction;
        }

        /// <summary>
        /// Wraps the runtime property so that both constructors store the same
        /// CombinedEntityPropertyInfo form.
        /// </summary>
        public OrderByProperty(IRuntimePropertyInfo property, SortDirection direction = SortDirection.Ascending) : this(new CombinedEntityPropertyInfo(property), direction) { }

        public CombinedEntityPropertyInfo Property => _property;
        public SortDirection Direction { get; }

        public static IEnumerable<OrderByProperty> ConvertFromPropertyNameAndDirectionPair(IEnumerable<KeyValuePair<string, bool>> propertyNameAndDirectionPairs, EntityType entityType)
        {
            // true maps to Ascending and false to Descending, e.g. ("Name", false) sorts Name
            // descending; Select is lazy, so names are resolved only when the result is
            // enumerated.
            return propertyNameAndDirectionPairs.Select(p => new OrderByProperty(new CombinedEntityPropertyInfo(entityType, p.Key), p.Value ? SortDirection.Ascending : SortDirection.Descending));
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            // Direction is not compared, so ascending and descending sorts on the same property
            // are equal; GetHashCode likewise uses only the property.
            return Equals(_property, ((OrderByProperty)obj)._property);
        }

        public override int GetHashCode()
        {
            return (_property?.GetHashCode() ?? 0) * 397;
        }
    }
}
