/*
 * A set of runtime properties that together form an index on an entity type, along with an
 * optional violation message and a filter. The properties are kept in a list in the order they
 * were added and are exposed through enumeration. Equality and hashing ignore that order, so two
 * indexes holding the same properties compare equal. ViolationText and Filter play no part in
 * equality.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;

namespace Dalritor.Core.DataStruct
{
    public class EntityTypeIndex : IEnumerable<IRuntimePropertyInfo>
    {
        private readonly List<IRuntimePropertyInfo> _properties = new List<IRuntimePropertyInfo>();

        public EntityTypeIndex()
        {
        }

        public EntityTypeIndex(IEnumerable<IRuntimePropertyInfo> properties)
        {
            AddRange(properties);
        }

        /// <summary>
        /// Hidden from property browsing. It shows the same transliterated caption list as
        /// ToString.
        /// </summary>
        [Browsable(false)]
        public string Caption
        {
            get
            {
                return ToString();
            }
        }

        [LocalizedDisplayName("EntityTypeIndexViolationTextDisplayName")]
        public string ViolationText { get; set; }

        [LocalizedDisplayName("IndexFilter")]
        public string Filter { get; set; }

        public IEnumerator<IRuntimePropertyInfo> GetEnumerator()
        {
            return _properties.GetEnumerator();
        }

        public override string ToString()
        {
            // The check is needed because Aggregate without a seed throws on an empty sequence.
            if (!this.Any())
                return String.Empty;

            // The captions are joined with ", " in insertion order, and then the whole string is
            // transliterated.
            return
                Transliterator.Transliterate(this.Select(property => property.GetCaption())
                                                 .Aggregate((first, second) => first + ", " + second));
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void AddRange(IEnumerable<IRuntimePropertyInfo> values)
        {
            _properties.AddRange(values);
        }

        public void Add(IRuntimePropertyInfo value)
        {
            _properties.Add(value);
        }

        public void Clear()
        {
            _properties.Clear();
        }

        public override Boolean Equals(Object obj)
        {
            var target = obj as EntityTypeIndex;

            //aka equals null
            if (target == null)
                return false;

            // The counts are compared first, so indexes of different sizes fail before any sorting
            // is done.
            if (!target._properties.Count.Equals(_properties.Count))
                return false;

            // Both sides are sorted by Name so that insertion order does not matter. OrderBy is
            // stable, so properties with equal names keep their insertion order.
            var targetProperties = target._properties.OrderBy(property => property.Name).ToArray();
            var properties = _properties.OrderBy(property => property.Name).ToArray();

            for (var i = 0; i < properties.Length; i++)
            {
                if (!targetProperties[i].Equals(properties[i]))
                    return false;
            }

            return true;
        }

        public override Int32 GetHashCode()
        {
            Int32 current = 0;
            // XOR makes the hash independent of order, which matches Equals. An empty index hashes
            // to 0, and a property added twice cancels itself out.
            return _properties.Aggregate(current, (current1, property) => current1 ^ property.GetHashCode());
        }

        [Browsable(false)]
        public EntityType TargetType { get { return _properties.First().ReflectedType; } }

        [Browsable(false)]
        public EntityType ContainerType { get { return null; } }
    }
}
