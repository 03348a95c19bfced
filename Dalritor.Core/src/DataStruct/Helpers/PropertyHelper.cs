using System.Linq;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.Helpers
{
    /// <summary>
    ///     Содержит методы-расширения для типа <see cref="IRuntimePropertyInfo" />
    /// </summary>
    public static class PropertyHelper
    {
        /// <summary>
        ///     Проверяет, является ли тип данных свойства простым
        /// </summary>
        /// <param name="property">Свойство сущности</param>
        /// <returns>Признак того, что тип данных свойства простой</returns>
        public static bool IsPropertyOfValueEntityType(this IRuntimePropertyInfo property)
        {
            // Null is treated as "not a simple type" rather than an error.
            if (property == null)
            {
                return false;
            }

            // An array of simple values is excluded; only a single value of a ValueEntityType
            // counts as simple.
            return property.IsArrayTypeProperty() == false && property.PropertyType is ValueEntityType;
        }

        /// <summary>
        ///     Проверяет, является ли данное свойство идентификатором объекта
        /// </summary>
        /// <param name="property">Свойство сущности</param>
        /// <returns>Признак того, что данное свойство является идентификатором объекта</returns>
        public static bool IsIdProperty(this IRuntimePropertyInfo property)
        {
            return property.IsUIDProperty;
        }

        /// <summary>
        /// Properties declared on the shared root types Object, RootDictionary or RootAdditional
        /// are checked against the most derived non-root type of the reflected type, not against
        /// the root that declares them.
        /// </summary>
        public static bool IsPropertyCalculatedInAnyClass(this IRuntimePropertyInfo property)
        {
            EntityType declaringType;
            if (property.DeclaringType.Name == "Object" || property.DeclaringType.Name == "RootDictionary" 
                || property.DeclaringType.Name == "RootAdditional")
            {
                // Last() throws if every type in the chain is one of the three roots, so the
                // reflected type must have at least one type outside them.
                declaringType = property.ReflectedType.GetBaseTypesAndSelf(true).Last(cP => cP.Name != "Object" 
                    && cP.Name != "RootDictionary" && cP.Name != "RootAdditional");
            }
            else
            {
                declaringType = property.DeclaringType;
            }

            return MetaPropertyHelper.IsPropertyCalculatedInAnyType(property,
                                                                    declaringType, "");
        }

        /// <summary>
        /// An empty or null tableName is derived from the property's types; a given tableName is
        /// passed through unchanged.
        /// </summary>
        public static bool IsPropertyCalculatedInAnyClass(this IRuntimePropertyInfo property, string tableName, string columnPrefix)
        {
            if (string.IsNullOrEmpty(tableName))
            {
                if (property.DeclaringType.Name == "Object" || property.DeclaringType.Name == "RootDictionary"
                    || property.DeclaringType.Name == "RootAdditional")
                {
                    // Only Object and RootDictionary are excluded here, so a RootAdditional type
                    // can be picked as the table name, unlike the overload above.
                    tableName = property.ReflectedType.GetBaseTypesAndSelf(true).Last(cP => cP.Name != "Object"
                        && cP.Name != "RootDictionary").Name;
                }
                else
                {
                    tableName = property.DeclaringType.Name;
                }
            }
            return MetaPropertyHelper.IsPropertyCalculatedInAnyType(property,
                                                                    tableName, columnPrefix);
        }

        /// <summary>
        ///     Находит свойство типа (с учетом унаследованных) по имени его столбца в БД
        ///     (см. BaseStructureProvider.GetPropertyColumnName)
        /// </summary>
        /// <param name="columnName">Имя столбца</param>
        /// <param name="entityType">Тип сущности</param>
        /// <param name="throwIfNotFound">Бросать ли исключение, если свойство не найдено (иначе null)</param>
        public static IRuntimePropertyInfo EntityTypePropertyNameSqlAlias(this string columnName, EntityType entityType, bool throwIfNotFound)
        {
            var property = entityType.GetProperties(true).FirstOrDefault(it => StructureProvider.BaseStructureProvider.GetPropertyColumnName(it) == columnName);
            if (property == null && throwIfNotFound)
                throw new System.ArgumentException($"Тип {entityType.Name} не содержит свойства для столбца {columnName}", nameof(columnName));
            return property;
        }
    }
}
