using System.Linq;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Extensions;
using Dalritor.Core.DataStruct.Helpers;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Расширения к entity
    /// </summary>
    public static class EntityExtension
    {
        /// <summary>
        /// Валидация свойств объекта по указанным фильтрам
        /// </summary>
        /// <param name="entity">Entity объект</param>
        /// <param name="expressionParsing">Парсер выражений</param>
        /// <param name="expressionEvaluator">Выполнитель выражений</param>
        /// <param name="failedProperty">Свойство не прошедшее валидацию</param>
        /// <returns>true - если все свойства прошли валидацию</returns>
        public static bool IsSatisfiedDataFilter(this IEntity entity, IExpressionParsing expressionParsing, IExpressionEvaluator expressionEvaluator, out IRuntimePropertyInfo failedProperty)
        {
            // Stays null when the method returns true; it is set only to the first property that
            // fails.
            failedProperty = null;
            // Only reference and array properties are checked; the true argument is passed to
            // GetProperties along with the predicate.
            foreach (IRuntimePropertyInfo propertyInfo in entity.EntityType.GetProperties(true, property => property.PropertyType.IsReferenceType || property.IsArrayTypeProperty()))
            {
                var childEntity = propertyInfo.GetValue(entity) as IEntity;
                // A null or non-entity value passes, so an empty reference is never a filter
                // failure.
                if (childEntity != null)
                {
                    // The referenced entity's type must be one of the property's allowed child
                    // types, or the property fails before any filter is evaluated.
                    if (!propertyInfo.GetChildTypes().Contains(childEntity.EntityType))
                    {
                        failedProperty = propertyInfo;
                        return false;
                    }
                    // Array properties get only the type check here; their items are checked one
                    // by one with IsSatisfiedArrayDataFilter.
                    if (!propertyInfo.IsArrayTypeProperty())
                    {
                        Expression expression = propertyInfo.GetFilterExpression(entity, expressionParsing);

                        string error;
                        object result = expressionEvaluator.Evaluate(expression, childEntity, out error, null, null, null, false, true);
                        // Any evaluation error fails the property, but a non-bool result, null
                        // included, passes; only an explicit false rejects.
                        if (!error.IsNullOrEmpty() || (result is bool && !(bool)result))
                        {
                            failedProperty = propertyInfo;
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Валидация элемента массива объекта по указанным фильтрам
        /// </summary>
        /// <param name="entity">Элемент массива</param>
        /// <param name="containerEntity">Объект имеющий массив</param>
        /// <param name="arrayProperty">Свойство массива</param>
        /// <param name="expressionParsing">Парсер выражений</param>
        /// <param name="expressionEvaluator">Выполнитель выражений</param>
        /// <returns>true - если элемент прошел валидацию</returns>
        public static bool IsSatisfiedArrayDataFilter(this IEntity entity, IEntity containerEntity, IRuntimePropertyInfo arrayProperty, IExpressionParsing expressionParsing, IExpressionEvaluator expressionEvaluator)
        {
            // The filter is built from the container entity and then evaluated against the item,
            // so it can compare the item with its owner.
            Expression expression = arrayProperty.GetFilterExpression(containerEntity, expressionParsing);

            string error;
            object result = expressionEvaluator.Evaluate(expression, entity, out error, null, null, null, false, true);
            // Same rule as for references: an error or a false result fails, and any other result
            // passes.
            if (!error.IsNullOrEmpty() || (result is bool && !(bool)result))
            {
                return false;
            }

            return true;
        }
    }
}
