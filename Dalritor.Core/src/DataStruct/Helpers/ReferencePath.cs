/*
 * Holds an ordered chain of runtime properties, leading from a root entity type through each
 * property's type to the next property, and turns it into text or compares it by value. The first
 * property's ReflectedType acts as the root, and each following property is expected to be
 * reflected from the previous property's PropertyType. Two paths are equal when they have the same
 * length and equal properties in the same order, and the hash follows that same order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.Helpers
{
    /// <summary>
    /// Опорный путь
    /// </summary>
    public sealed class ReferencePath : List<IRuntimePropertyInfo>
    {
        #region Constructors

        /// <summary>
        /// Конструктор
        /// </summary>
        public ReferencePath()
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="properties">Свойства</param>
        public ReferencePath(IEnumerable<IRuntimePropertyInfo> properties)
        {
            Init(properties);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Инициализировать
        /// </summary>
        /// <param name="properties">Свойства</param>
        private void Init(IEnumerable<IRuntimePropertyInfo> properties)
        {
            AddRange(properties);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Root тип
        /// </summary>
        private EntityType RootType => this.FirstOrDefault()?.ReflectedType;
        #endregion

        #region Public Methods

        /// <summary>
        /// Добавить корень
        /// </summary>
        /// <param name="property">Свойство</param>
        public void AddRoot(IRuntimePropertyInfo property)
        {
            // Putting the property at index 0 makes its ReflectedType the new root used by
            // GetFullPropertyName.
            Insert(0, property);
        }

        /// <summary>
        /// Получить полное имя свойства
        /// </summary>
        /// <returns>Полное имя свойства</returns>
        public string GetFullPropertyName()
        {
            if (this.Empty())
            {
                return string.Empty;
            }

            var result = new StringBuilder();
            // The first item is compared against its own ReflectedType, so it always gets a plain
            // name.
            var expectedReflectedPropertyType = RootType;
            foreach (var item in this)
            {
                // A segment gets " of TypeName" only when its ReflectedType is not the same object
                // as the previous PropertyType. For example, [Customer, Name] with Name reflected
                // from another type gives "Customer.Name of Person".
                result.Append(GetPropertyName(item, expectedReflectedPropertyType)).Append(".");
                expectedReflectedPropertyType = item.PropertyType;
            }

            // Removes the separator that the loop leaves after the last segment.
            return result.ToString().TrimEnd('.');
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Получить имя свойства
        /// </summary>
        /// <param name="property">Свойство</param>
        /// <param name="expectedReflectedPropertyType">Ожидаемый Reflected свойства</param>
        /// <returns>Имя</returns>
        private static string GetPropertyName(IEntityMemberInfo property, IEntityMemberInfo expectedReflectedPropertyType)
        {
            return ReferenceEquals(property.ReflectedType, expectedReflectedPropertyType)
                ? property.Name
                : $"{property.Name} of {property.ReflectedType.Name}";
        }
        #endregion

        #region Methods

        /// <summary>
        /// <see cref="object.ToString()" />
        /// </summary>
        public override string ToString()
        {
            // Aggregate without a seed throws on an empty sequence, so an empty path returns
            // early.
            if (this.Empty())
            {
                return string.Empty;
            }

            return this.Select(property => PropertyUIHelper.GetCaption(property)).ToArray().Aggregate((first, second) => first + '.' + second);
        }

        /// <summary>
        /// <see cref="object.Equals(object)" />
        /// </summary>
        public override bool Equals(object obj)
        {
            // Any object that is not a ReferencePath becomes null here and so compares as not
            // equal.
            return Equals(obj as ReferencePath);
        }

        /// <summary>
        /// Сравнить с другим опорным путём
        /// </summary>
        /// <param name="other">Другой опорный путь</param>
        /// <returns>Признак равенства</returns>
        public bool Equals(ReferencePath other)
        {
            if (other == null)
            {
                return false;
            }

            if (other.Count != Count)
            {
                return false;
            }

            for (int i = 0; i < Count; i++)
            {
                // The static object.Equals is used so that null elements compare without throwing.
                // Order matters, so [A, B] does not equal [B, A].
                if (!Equals(this[i], other[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// <see cref="object.GetHashCode()" />
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            foreach (var item in this)
            {
                // Order-sensitive 17/31 combination that matches Equals. Null items add 0, and
                // unchecked lets the product wrap instead of throwing.
                hash = unchecked(hash * 31 + (item?.GetHashCode() ?? 0));
            }

            return hash;
        }
        #endregion
    }
}
