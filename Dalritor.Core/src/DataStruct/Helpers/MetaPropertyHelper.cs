using System;
using System.Linq;

using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Extensions;
using Dalritor.DataStruct.Meta;

namespace Dalritor.Core.DataStruct.Helpers
{
    /// <summary>
    /// Static helpers that answer questions about types and properties from their metadata.
    /// Readability, patterns, array element types and prohibit flags all come from the
    /// *MetaProperty accessors.
    /// </summary>
    public static class MetaPropertyHelper
    {
        /// <summary> 
        /// Признак редактируемости типа<br/>
        /// </summary>
        /// <param name="entityType">Тип</param>
        /// <returns>
        ///  Возможно ли редактировать тип
        /// </returns>        
        public static bool IsDataAddAllowed(this EntityType entityType)
        {
            // Adding is allowed only when all three checks pass: the type is not abstract, the Add
            // prohibit flag is clear, and the type's read-only string does not parse to true.
            return !entityType.IsAbstractType()
                && !ProhibitFlagsHelper.IsSet(ReadOnlyMetaProperty.GetProhibitAttribute(entityType), ProhibitFlags.Add)
                && !IsTypeReadOnly(entityType);
        }

        /// <summary> 
        /// Лоигическая возможность редактирования типа<br/>
        /// </summary>
        /// <remarks>
        /// При вычислиении два фактора обязательных факторов 
        /// Редактирование и проверка условий ропертей Browsable и ReadOnly берется только одно, первое условие
        /// считаем что для типов данных эти атрибуты можно использовать
        /// </remarks>
        /// <param name="entityType">Сущность</param>
        /// <returns>
        /// Возможно ли редактировать данные 
        /// </returns>        
        [Obsolete("Не надо пользоваться этим методом, т к редактируемость для типа вычисляется по формуле и без сущности её значение не может быть определено")]
        public static bool IsDataModifyAllowed(this EntityType entityType)
        {
            // Answers from the type alone. The read-only value is worked out by a formula that
            // needs an entity, so the entity overload is the one that gives a real answer.
            return !IsReadOnly(entityType) 
                && !ProhibitFlagsHelper.IsSet(ReadOnlyMetaProperty.GetProhibitAttribute(entityType), ProhibitFlags.Edit);
        }

        /// <summary> 
        /// Лоигическая возможность редактирования данных<br/>
        /// </summary>
        /// <remarks>
        /// При вычислиении два фактора обязательных факторов 
        /// Редактирование и проверка условий ропертей Browsable и ReadOnly
        /// </remarks>
        /// <param name="entity">Сущность</param>
        /// <param name="expressionEvaluator">Обработчик выражений</param>
        /// <param name="expressionParsing">Обработчик выражений для грида</param>
        /// <returns>
        /// Возможно ли редактировать данные 
        /// </returns>
        public static bool IsDataModifyAllowed(this IEntity entity, IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing)
        {
            // Both conditions must hold: the per-entity read-only formula gives false and the
            // type's Edit prohibit flag is clear.
            return !IsReadOnly(entity, expressionEvaluator, expressionParsing)
                && !ProhibitFlagsHelper.IsSet(ReadOnlyMetaProperty.GetProhibitAttribute(entity.EntityType), ProhibitFlags.Edit);
        }

        /// <summary> 
        /// Проверка на редактируемость данных
        /// </summary>
        /// <param name="entity">Сущность</param>
        /// <param name="expressionEvaluator">Обработчик выражений</param>
        /// <param name="expressionParsing">Обработчик выражений для грида</param>
        /// <returns>
        /// Возможно ли редактировать данные 
        /// </returns>
        public static bool IsReadOnly(this IEntity entity, IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing)
        {
            // The read-only value is evaluated against this particular entity, so two records of
            // the same type can give different results.
            return ReadOnlyMetaProperty.GetReadOnly(entity, entity.EntityType, expressionEvaluator, expressionParsing);
        }

        /// <summary>
        /// Проверяет, возможно ли редактирование данных по строковому свойству типа
        /// </summary>
        /// <param name="entityType">Тип</param>
        /// <returns>
        /// Возможно ли редактировать данные 
        /// </returns>
        public static bool IsTypeReadOnly(EntityType entityType)
        {
            // Only the literal text "true" or "false" counts here, and bool.TryParse ignores case.
            // Empty or unparsable text is treated as not read-only.
            var readOnlyString = ReadOnlyMetaProperty.GetReadOnlyString(entityType);
            if (string.IsNullOrEmpty(readOnlyString))
                return false;

            bool readOnly;
            return bool.TryParse(readOnlyString, out readOnly) ? readOnly : false;
        }

        /// <summary> 
        /// Проверка на редактируемость данных
        /// </summary>
        /// <param name="entityType">Тип</param>
        /// <returns>
        /// Возможно ли редактировать данные 
        /// </returns>
        [Obsolete("Не надо пользоваться этим методом, т к редактируемость для типа вычисляется по формуле и без сущности её значение не может быть определено")]
        public static bool IsReadOnly(EntityType entityType)
        {
            return ReadOnlyMetaProperty.GetReadOnly(entityType);
        }

        /// <summary>
        /// Проверка, что свойство является расчетным по коду
        /// </summary>
        /// <param name="property">Свойство</param>
        /// <returns>Является ли свойство расчетным по коду</returns>
        public static bool IsCalculatedByCodeProperty(this IRuntimePropertyInfo property)
        {
            // Whether a property is calculated by code is decided by the model that owns the
            // declaring type, not by the property's own metadata.
            return property.DeclaringType.Model.IsCalculatedByCodeProperty(property);
        }

        /// <summary>
        /// Проверка, что свойство является расчетным
        /// </summary>
        /// <param name="property">Свойство</param>
        /// <returns>Является ли свойство расчетным</returns>
        public static bool IsCalculatedProperty(this IRuntimePropertyInfo property)
        {
            if (property == null)
                return false;
           
            // A property counts as calculated if it is calculated by code, or if it has a
            // non-empty pattern with pattern use switched on. A pattern alone is not enough.
            return property.IsCalculatedByCodeProperty() || (property.HasPattern() && PatternMetaProperty.GetUsePattern(property));
        }

        /// <summary> 
        /// Проверка, что свойство является расчетным в одном или в любом из наследуемых типов
        /// </summary>
        /// <param name="property">Свойство</param>
        /// <param name="tableName">Технологическое имя типа</param>
        /// <param name="columnPrefix">Префикс имени свойства</param>
        /// <returns>Является ли свойство расчетным</returns>
        public static bool IsPropertyCalculatedInAnyType(this IRuntimePropertyInfo property, string tableName, string columnPrefix="")
        {
            if (property == null)
                return false;

            // Checks the named type and all of its descendants. With no prefix the property is
            // matched by Id, including inherited ones. With a prefix it is matched by name, for
            // example prefix "Addr_" and name "City" looks up "Addr_City". A type without that
            // property yields null, which counts as not calculated.
            return property.DeclaringType.Model.GetEntityType(tableName).GetChildTypesAndSelf().Any(t =>  
                (columnPrefix.IsNullOrEmpty() ? t.GetProperty(property.Id, true) : t.GetProperty(columnPrefix + property.Name)).IsExpressionCalculatedProperty());
        }

        /// <summary>
        /// Проверка, что  свойство является расчетным в одном или в любом из наследуемых типов
        /// </summary>
        /// <param name="property">Свойство</param>
        /// <param name="entityType">Тип</param>
        /// <param name="columnPrefix">Префикс имени свойства</param>
        /// <returns>Является ли свойство расчетным</returns>
        public static bool IsPropertyCalculatedInAnyType(this IRuntimePropertyInfo property, EntityType entityType, string columnPrefix = "")
        {
            if (property == null)
                return false;

            // Same check as the tableName overload, but starting from a type that has already been
            // resolved.
            return entityType.GetChildTypesAndSelf().Any(t =>  
                (columnPrefix.IsNullOrEmpty() ? t.GetProperty(property.Id, true) : t.GetProperty(columnPrefix + property.Name)).IsExpressionCalculatedProperty());
        }

        /// <summary>
        /// Проверка, что свойство является расчетным по формуле
        /// </summary>
        /// <param name="property">Свойство</param>
        /// <returns>Является ли свойство расчетным по формуле</returns>
        public static bool IsExpressionCalculatedProperty(this IRuntimePropertyInfo property)
        {
            if (property == null)
                return false;

            // Unlike IsCalculatedProperty, this ignores code-calculated properties and looks only
            // at a formula that is in use.
            return property.HasPattern() && PatternMetaProperty.GetUsePattern(property);
        }

        /// <summary>
        /// Проверка, что свойство является сохраняемым расчетным свойством
        /// </summary>
        /// <param name="property">Свойство</param>
        /// <returns>Является ли свойство сохраняемым расчетным</returns>
        public static bool IsSaveCalculatedProperty(this IRuntimePropertyInfo property)
        {
            if (property == null)
                return false;

            // A stored calculated value needs both a calculated property and the
            // save-calculated-value flag set.
            return property.IsCalculatedProperty() && PatternMetaProperty.GetSaveCalculatedValue(property);
        }

        /// <summary>
        /// Проверка, что свойство является динамически расчетным
        /// </summary>
        /// <param name="property">Свойство</param>
        /// <returns>Является ли свойство динамически расчетным</returns>
        public static bool IsDynamicallyCalculatedProperty(this IRuntimePropertyInfo property)
        {
            var pattern = PatternMetaProperty.GetPattern(property);
            var isInternalAutoCalculatedProperty = PatternMetaProperty.IsInternalAutoCalculatedProperty(property);
            var usePattern = PatternMetaProperty.GetUsePattern(property);

            // The trailing "&& false" makes this method always return false, whatever the metadata
            // says.
            return (isInternalAutoCalculatedProperty ||
                    usePattern && pattern.HasValue()) && false;
        }

        /// <summary>
        /// Проверка, что свойство является статически расчетным
        /// </summary>
        /// <param name="property">Свойство</param>
        /// <returns>Является ли свойство статически расчетным</returns>
        public static bool IsStaticallyCalculatedProperty(this IRuntimePropertyInfo property)
        {
            var pattern = PatternMetaProperty.GetPattern(property);
            var isInternalAutoCalculatedProperty = PatternMetaProperty.IsInternalAutoCalculatedProperty(property);
            var usePattern = PatternMetaProperty.GetUsePattern(property);
            // An internally auto-calculated property qualifies without any pattern. Otherwise the
            // property needs a non-empty pattern with pattern use switched on.
            return isInternalAutoCalculatedProperty ||
                    (!string.IsNullOrEmpty(pattern) && usePattern);
        }

        /// <summary>
        /// Проверка, имеется ли у свойства формула для вычисления
        /// </summary>
        /// <param name="property">Свойство</param>
        /// <returns>Имеется/не имеется ли у свойства формула для вычисления</returns>
        public static bool HasPattern(this IRuntimePropertyInfo property)
        {
            if (property == null)
                return false;

            return !string.IsNullOrEmpty(PatternMetaProperty.GetPattern(property));
        }

        /// <summary>
        /// Формирует результат, проверяя и исправляя несоотвествия типу свойства
        /// </summary>
        /// <param name="entity">Сущность</param>
        /// <param name="expressionEvaluator">Обработчик выражений</param>
        /// <param name="regeneratePatternStaticTokens">Признак необходимости регенерировать токены. 
        ///Сделано только что бы при реагировании на изменения значения рассчитанного свойства удалялись токены из шаблона</param>
        /// <param name="isSetProperty">Признак установки значения свойства сущности</param>
        /// <param name="expressionString"> </param>
        /// <param name="property"> </param>
        /// <param name="defaultValue"> </param>
        /// <returns>Сформированный результат</returns>
        public static object GenerateExpression(this IRuntimePropertyInfo property, IEntity entity, IExpressionEvaluator expressionEvaluator, string expressionString, object defaultValue, bool regeneratePatternStaticTokens = false, bool isSetProperty = false)
        {
            object result;
            string errorMessage;

            // The property is passed to the evaluator only when setting a value, so it is only
            // then that the evaluator sees which property is being assigned.
            result = expressionEvaluator.Evaluate(expressionString, entity, out errorMessage, defaultValue, isSetProperty ? property : null, regeneratePatternStaticTokens, true);

            // Any evaluation error falls back to the caller's default value rather than returning
            // a partial result.
            if (!string.IsNullOrEmpty(errorMessage))
                return defaultValue;

            if (result == null)
                return null;

            // Decimal results are rounded to the property's configured scale. For example, 3.14159
            // with scale 2 becomes 3.14, assuming Conversions.ToDecimal rounds.
            if (property.PropertyType.SystemType == typeof(decimal))
            {
                int scale = PrecisionMetaProperty.GetScale(property);
                result = Conversions.ToDecimal(Convert.ToDecimal(result), scale);
            }
            else if (!property.PropertyType.IsReferenceType && property.PropertyType.SystemType != null
                     && result.GetType() != property.PropertyType.SystemType)
            {
                // Guid and identifier results going into a string-typed property become their
                // ToString text, and the method returns at once without running ChangeType.
                if (result is Guid || result is IUniqueIdentifier)
                {
                    /* 
                     * На контролах вывода такие значения преобразуются в строку
                     * Ссылка, учтенная множественная ссылка - в строку UID
                     * До 5.10 - в строку result.ToString()
                    */
                    if (property.PropertyType.SystemType == typeof(string))
                        return result.ToString();
                }

                // Text and icon properties keep the evaluator's raw result. Every other value type
                // is converted with Convert.ChangeType, which throws if the result is not
                // IConvertible or cannot be converted.
                if (!property.IsTextType() &&
                    !property.IsIconProperty())
                {
                    result = Convert.ChangeType(result, property.PropertyType.SystemType);
                }
            }

            return result;
        }

        public static bool IsEmbeddedProperty(this IRuntimePropertyInfo property)
        {
            if (property == null)
                return false;

            // An embedded property is a reference whose target is an additional entity type.
            return property.PropertyType.IsReferenceType && property.PropertyType.IsAdditionalEntityType();
        }

        public static bool OfType<T>(this IRuntimePropertyInfo property)
        {
            if (property == null)
                throw new ArgumentNullException("property");

            // Compares against the exact system type only, so a property whose system type is
            // derived from T or is T? does not match.
            return (property.PropertyType.SystemType == typeof(T));
        }

        /// <summary>
        /// Возвращает имя типа данных сущности (либо для массива - имя типа данных объектов в массиве)
        /// </summary>
        public static string GetPropertyDataTypeName(IRuntimePropertyInfo property)
        {
            // Если свойство множественной ссылки, то получить имя типа сущности в массиве
            return property.IsArrayTypeProperty() ?
                ArrayMetaProperty.GetArrayEntityTypeName(property) :
                property.PropertyType.Name;
        }

        /// <summary>
        /// Возвращает точный тип данных свойства
        /// </summary>
        public static EntityType GetExactDataType(this IRuntimePropertyInfo property)
        {
            // Если свойство множественной ссылки, то возвращаем тип сущности в массиве
            return property.IsArrayTypeProperty() ?
                   property.GetArrayElementType() : property.PropertyType;
        }
        
        /// <summary>
        /// The common type of every type listed in the property's child-types metadata, so the
        /// answer can be narrower than PropertyType.
        /// </summary>
        public static EntityType GetDataType(this IRuntimePropertyInfo property)
        {
            if (property == null)
                throw new ArgumentNullException("property");

            return EntityTypeHelper.GetCommonType(DataMetaProperty.GetChildTypes(property));
        }

        public static EntityType GetPropertyType(this IRuntimePropertyInfo property)
        {
            // Array properties return the array type itself. Plain properties return the narrowed
            // data type, which ModelHelper.GetProperty relies on when it walks a path.
            return property.IsArrayTypeProperty() ? property.PropertyType : property.GetDataType();
        }

        /// <summary>
        /// Whether a date property is shown with its time; false when unset.
        /// </summary>
        public static bool GetShowDateTime(this IRuntimePropertyInfo property)
        {
            return DateFormatMetaProperty.GetShowDateTime(property);
        }

        public static bool IsArrayTypeProperty(this IRuntimePropertyInfo property)
        {
            // Matches only the open generic definition IArrayType<>, the system type that
            // array-typed properties carry.
            return property.PropertyType.SystemType == typeof(Arrays.IArrayType<>);
        }

        public static bool IsFileProperty(this IRuntimePropertyInfo property)
        {
            return property.PropertyType.IsFileType();
        }

        public static bool IsYearsDurationProperty(this IRuntimePropertyInfo property)
        {
            return property.PropertyType.Name == "YearsDuration";
        }

        public static bool IsIconProperty(this IRuntimePropertyInfo property)
        {
            return property.PropertyType.IsIconType();
        }

        /// <summary>
        /// Возвращает тип элемента массива.
        /// </summary>
        /// <param name="property">Свойство - ссылка на коллекцию.</param>
        /// <returns>Тип элемента массива, либо null, если свойство не является ссылкой на коллекцию, 
        ///либо если оно является ссылкой на коллекцию, но не имеет остальных свойств ссылки на коллекцию.</returns>
        public static EntityType GetArrayElementType(this IRuntimePropertyInfo property)
        {
            if (property.IsArrayTypeProperty())
            {
                string typeName = ArrayMetaProperty.GetArrayEntityTypeName(property);
                // A blank element type name gives null rather than a lookup by an empty name.
                return typeName.IsNullOrWhiteSpace() ? null : property.DeclaringType.Model.GetEntityType(typeName);
            }

            return null;
        }

        /// <summary>
        /// Пытается найти корректный тип элементов (для кривых случаев, когда имя типа отличается от имен таблиц)
        /// </summary>
        public static EntityType SafeGetArrayElementType(this IRuntimePropertyInfo property)
        {
            if (!property.IsArrayTypeProperty())
                return null;

            // The type taken from child-types metadata wins. The stored element type name is used
            // only when no child type is set.
            var dataType = MetaPropertyHelper.GetDataType(property);
            // Обычное свойство, нам нужен тип из ChildTypes для уверенности, что все без проблем
            if (dataType != null)
                return dataType;
            
            string elementTypeName = ArrayMetaProperty
                .GetArrayEntityTypeName(property);
            
            if (string.IsNullOrEmpty(elementTypeName))
                return null;

            var elementType = property.DeclaringType.Model
                .GetEntityType(elementTypeName);
            if (elementType != null)
                return elementType;
            
            // Last fallback for names of the form "<type>_<36-char guid>": the 37 characters of
            // separator and guid are stripped and the base name is looked up. For a 40-character
            // name this looks up the first 3 characters. A name of 37 characters or fewer cannot
            // carry a type name before the suffix.
            if (elementTypeName.Length <= 37 || !GuidUtility.IsGuid(elementTypeName.Substring(elementTypeName.Length - 36)))
                return null;

            return property.DeclaringType.Model.GetEntityType(elementTypeName.Substring(0, elementTypeName.Length - 36 - 1));
        }

        /// <summary>
        /// Устанавливает тип элемента массива.
        /// </summary>
        /// <param name="property">Свойство - ссылка на коллекцию.</param>
        /// <param name="typeName">Тип НЕ коллекций данных.</param>
        public static void SetArrayElementType(this IRuntimePropertyInfo property, string typeName)
        {
            if (property.IsArrayTypeProperty())
            {
                // Non-array properties are silently left unchanged.
                ArrayMetaProperty.SetArrayEntityTypeName(property, typeName);
            }
        }

        /// <summary>
        /// Возвращает для множественной ссылки ее значение.
        /// </summary>
        /// <param name="property">Свойство - ссылка на коллекцию.</param>
        /// <param name="valueContainer">Экземпляр, содержащий множественную ссылку.</param>
        /// <returns>Значение свойства - множественной ссылки.</returns>
        public static Arrays.IArrayType<IEntity> AsArrayTypeValue(this IRuntimePropertyInfo property, IEntity valueContainer)
        {
            if (!property.IsArrayTypeProperty())
            {
                throw new ArgumentException("Property is not an array");
            }

            // Returns null if the stored value is not an IArrayType<IEntity>. Only a non-array
            // property throws.
            return property.GetValue(valueContainer) as Arrays.IArrayType<IEntity>;
        }

        public static bool IsVisible(this IRuntimePropertyInfo property, IEntity entity, IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing)
        {
            // A property is visible only when it is browsable for this entity, with a default of
            // true, and not marked system-only.
            return UIMetaProperty.GetBrowsable(entity, property, true, expressionEvaluator, expressionParsing) && !SystemOnlyMetaProperty.GetIsSystemOnly(property);
        }

        public static bool IsSystem(this IRuntimePropertyInfo property)
        {
            // A property is system-only in this sense only when it is declared on the model root
            // type.
            return property.DeclaringType.IsModelRootType() && SystemOnlyMetaProperty.GetIsSystemOnly(property);
        }

        public static bool IsUID(this IRuntimePropertyInfo property)
        {
            return property.Name == "UID";
        }

        public static bool IsName(this IRuntimePropertyInfo property)
        {
            return property.Name == "Name";
        }

        public static bool IsTextType(this IRuntimePropertyInfo property)
        {
            return property.PropertyType.IsTextType();
        }

        public static bool IsPasswordType(this IRuntimePropertyInfo property)
        {
            return property.PropertyType.Name == "Password";
        }

        public static bool IsString(this IRuntimePropertyInfo property)
        {
            return property.PropertyType.IsStringType();
        }

        public static bool IsBoolean(this IRuntimePropertyInfo property)
        {
            return property.PropertyType.IsBooleanType();
        }

        public static bool IsNumber(this EntityType type)
        {
            return type.SystemType == typeof(short) || type.SystemType == typeof(int) || type.SystemType == typeof(long) ||
                   type.SystemType == typeof(float) || type.SystemType == typeof(double) || type.SystemType == typeof(decimal);
        }
    }
}
