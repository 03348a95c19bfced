/*
 * Static extension helpers for entities that compare entities by unique identifier, format UIDs as
 * strings, and pass save and delete calls to each entity's own EntityManager. They also turn
 * "empty" values into null before validation, read dotted property paths, run validation rules
 * (recursing into child entities of virtual model entities), and convert raw stored values into a
 * property's system type. No state is shared between calls; GetValue and Validate call themselves
 * recursively.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.CustomModel.ValueEntityTypes;
using System.Linq;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Core.DataStruct.Helpers
{
    /// <summary>
    /// Сущность - помощник.
    /// </summary>
    public static class EntityHelper
    { 
        /// <summary>
        /// Compares by UID when both arguments can be identified. An argument that is neither an
        /// IEntity nor an IUniqueIdentifier (for example a string) makes the result null, meaning
        /// "not comparable". Two nulls give true, and exactly one null gives false.
        /// </summary>
        public static bool? EqualsIfEntities(object entity1, object entity2)
        {
            var identifiedEntity1 = entity1 as IEntity;
            var identifiedEntity2 = entity2 as IEntity;

            // An IEntity contributes its UID property, while any other object is used directly if
            // it is itself an IUniqueIdentifier.
            var uid1 = identifiedEntity1 != null ? identifiedEntity1.UID : entity1 as IUniqueIdentifier;
            var uid2 = identifiedEntity2 != null ? identifiedEntity2.UID : entity2 as IUniqueIdentifier;

            // This is checked before the null cases so that an entity whose UID is still null
            // counts as not comparable rather than equal to null.
            if ((entity1 != null && uid1 == null) || (entity2 != null && uid2 == null))
                return null;

            if (uid1 == null && uid2 == null) 
                return true;

            if (uid1 == null) return false;
            if (uid2 == null) return false;

            return uid1.Equals(uid2);
        }

        /// <summary>
        /// Вернуть UID сущности в виде строки, или пустую строку, если uid сущности == null.
        /// </summary>
        /// <param name="entity">Сущность.</param>
        /// <param name="storageType">
        /// Тип хранилища. Если закладывались на то что может использоваться Oracle, это надо предусматривать
        /// </param>
        /// <exception cref="ArgumentException">Генерируется, если entity равен null.</exception>
        public static string GetUIDOrPredefinedUIDString(this IEntity entity, StorageType storageType = StorageType.MsSqlServer)
        {
            if (entity == null)
                throw new ArgumentException("entity");

            // For storageType Oracle the result is the UID's Oracle byte form written as hex with
            // BitConverter's dashes removed, so bytes AB, CD become "ABCD". Otherwise it is the
            // lower-cased ToString text.
            IUniqueIdentifier uid = entity.GetUIDOrPredefinedUID();
            if (uid == null)
                return "";

            if (storageType == StorageType.Oracle)
                return BitConverter.ToString(uid.ToOracleByteArray()).Replace("-", "");
            else
                return uid.ToString().ToLower();
        }

        /// <summary>
        /// Returns false if the entity, its UID or the given uid is null. Otherwise both sides are
        /// lower-cased before comparing, so a Guid or identifier whose text differs only in letter
        /// case still matches.
        /// </summary>
        public static bool HasThisUid(this IEntity entity, object uid)
        {
            if (entity == null || entity.UID == null || uid == null)
                return false;

            var entityUIDString = EntityHelper.GetUIDString(entity);
            var guidString = uid.ToString().ToLower();

            return String.Equals(entityUIDString, guidString);
        }

        /// <summary>
        /// Вернуть UID сущности в виде строки.
        /// </summary>
        /// <param name="entity">Сущность.</param>
        /// <exception cref="ArgumentException">Генерируется, если entity равен null.</exception>
        public static string GetUIDString(this IEntity entity)
        {
            if (entity == null)
                throw new ArgumentException("entity");

            if (entity.UID == null)
                return String.Empty;

            return entity.UID.ToString().ToLower();
        }

        /// <summary>
        /// Сохранить в базе данных.
        /// </summary>
        /// <param name="entity">Сущность.</param>
        /// <param name="refreshAfterSave">
        /// <b>true</b>, если сущность должна обновиться из БД после сохранения; иначе, <b>false</b>.
        /// </param>
        /// <returns>Точку сохранения транзакции или идентификатор отправленного сообщения.</returns>
        public static object Save(this IEntity entity, bool refreshAfterSave = true)
        {
            if (entity == null)
                throw new ArgumentException("entity");

            return entity.EntityManager.SaveEntity(entity, refreshAfterSave);
        }

        /// <summary>
        /// Удалить сущность из базы данных.
        /// </summary>
        /// <param name="entity">Сущность.</param>
        public static bool Delete(this IEntity entity)
        {
            if (entity == null)
                throw new ArgumentException("entity");

            return entity.EntityManager.DeleteEntity(entity, null, true);
        }

        /// <summary>
        /// Every entity in the list is deleted through the EntityManager of the first entity, so
        /// the list must be non-empty and its first item non-null.
        /// </summary>
        public static bool DeleteEntities(this List<IEntity> entities)
        {
            if (entities == null)
                throw new ArgumentException("entities");

            if (!entities.Any())
                throw new ArgumentException("Empty entities list");
            
            var entity = entities.First();
            if (entity == null)
                throw new ArgumentException("First entity in list is null");

            return entity.EntityManager.DeleteEntities(entities, null, true);
        }

        /// <summary>
        /// Normalizes a value so that "nothing entered" reads as null. That covers an empty string,
        /// DBNull, a fully loaded but empty entity, a deleted entity, or an entity array with zero
        /// items. Any other value is returned as is.
        /// </summary>
        public static object GetValidableValue(this object value)
        {
            if (value is string && String.IsNullOrEmpty((string)value))
                value = null;

            if (value is DBNull)
                return null;

            var entityValue = value as IEntity;
            if (entityValue != null && entityValue.IsFullLoaded && entityValue.Empty)
                value = null;

            if (entityValue != null && entityValue.IsDeleted)
                value = null;

            var arrayValue = value as IArrayType<IEntity>;
            if (arrayValue != null && arrayValue.Count == 0)
                value = null;

            return value;
        }

        /// <summary>
        /// Resolves a dot-separated path such as "A.B.C" by reading A from the entity, then B from
        /// A, then C from B. The path returns null if a property is not found or an intermediate
        /// value is not an IEntity. propertyName must not be null, because it is split directly.
        /// </summary>
        public static object GetValue(this IEntity entity, string propertyName)
        {
            string[] names = propertyName.Split(new char[] {'.'});
            if (names.Length == 1)
            {
                var ri = entity.EntityType.GetProperty(propertyName, true);
                if (ri == null)
                    return null;
                return entity[ri];
            }

            var rootValue = GetValue(entity, names[0]);
            // This loop walks only the middle segments; the last segment is read after it, by the
            // final recursive call.
            for (int i = 1; i < (names.Length - 1); i++)
            {
                if (rootValue is IEntity)
                    rootValue = GetValue(rootValue as IEntity, names[i]);
                else
                    return null;
            }

            var rootEntity = rootValue as IEntity;
            if (!(rootValue is IEntity))
                return null;

            return GetValue(rootEntity, names[names.Length - 1]);
        }

        /// <summary>
        /// Проверка корректности значений полей сущности. 
        /// </summary>
        public static bool Validate(this IEntity entity, IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing, IExpressionConverter expressionConverter, IExpressionValidator expressionValidator, BrokenRuleArgs brokenRuleArgs = null, ValidationContext context = null)
        {
            var result = true;

            // If no context is passed in, it comes from the entity itself, so the entity must also
            // implement IValidationRulesProvider or the cast throws. The boolean handed on tells
            // the context whether broken-rule details were requested by the caller.
            context = context ?? ((IValidationRulesProvider) entity).GetValidationContext(brokenRuleArgs != null) ?? new ValidationContext(brokenRuleArgs != null, null);
            brokenRuleArgs = brokenRuleArgs ?? new BrokenRuleArgs();

            if (entity is VirtualDalritorModelEntity)
            {
                VirtualDalritorModelEntity virtualDalritorModelEntity = (VirtualDalritorModelEntity) entity;
                // Children of a virtual model entity are checked with high importance. Each child
                // starts with reset broken-rule args, and the loop stops at the first child that
                // fails.
                context.Importance = ValidationRuleImportance.High;
                IEntity lastEntity = null;
                foreach (var childEntity in virtualDalritorModelEntity.GetEntities())
                {
                    lastEntity = childEntity;

                    brokenRuleArgs.Reset();
                    if (!Validate(childEntity, expressionEvaluator, expressionParsing, expressionConverter, expressionValidator, brokenRuleArgs, context))
                    {
                        result = false;
                        break;
                    }
                }

                // After the loop, lastEntity is the child that failed, or the final child if all
                // passed. Its presentation string is prefixed to the broken-rule description.
                if (lastEntity != null)
                    brokenRuleArgs.DescriptionPrefix = String.Format("\"{0}\":{1}", lastEntity.GetPresentationString(), Environment.NewLine);
            }
            else
            {
                foreach (var rule in entity.GetValidationRules(expressionEvaluator, expressionParsing, expressionConverter, expressionValidator))
                {
                    // When DeepScan is set, every rule runs and result stays false after any
                    // failure; otherwise the method returns at the first failing rule.
                    result &= rule.CheckRule(entity, brokenRuleArgs, context);

                    if (!context.DeepScan && !result)
                        return false;
                }
            }

            return result;
        }

        /// <summary>
        /// Конвертация значения в соответствии с типом свойства.
        /// </summary>
        public static object ConvertValueDependingPropertyType(EntityType entityType, object value, IModel model, IEntityManager entityManager)
        {
            // Converts a raw value into the property's system type. If that type declares an
            // identification type and the value is null or exactly of that type, the value is
            // wrapped through a constructor taking the id. The type-specific branches below can
            // then replace that result.
            if (value == DBNull.Value)
                return null;

            object result = value;
            var type = entityType.SystemType;
            var idType = Common.Attributes.IdentificationAttribute.GetIdType(type);
            if (idType != null && (value == null || value.GetType() == idType))
            {
                var ctor = type.GetConstructor(new Type[] { idType });
                if (ctor != null)
                {
                    try
                    {
                        result = ctor.Invoke(new[] { value });
                    }
                    catch (System.Reflection.TargetInvocationException ex)
                    {
                        // An ArgumentException thrown inside the constructor turns the result into
                        // null; any other constructor failure is rethrown.
                        if (ex.InnerException is ArgumentException)
                        {
                            result = null;
                        }
                        else
                            throw;
                    }
                }
            }

            // For example, an enum type with value "Red" is parsed by name, and the int 2 is
            // parsed as its numeric text "2". For bool, an int 1 becomes true through
            // Convert.ToBoolean.
            if (value != null && entityType is DataTypeEntityType)
                result = model.GetEntityType(value.ToString());
            else if (value != null && type.IsEnum)
                result = Enum.Parse(type, value.ToString());
            else if (type == typeof(bool) && (!(result is bool)) && result != null)
                result = Convert.ToBoolean(result);
            else if (value is int && type == typeof(System.Drawing.Icon))
                result = entityManager.EntityIconTable.GetIconById(value as int?);

            return result;
        }
    }
}
