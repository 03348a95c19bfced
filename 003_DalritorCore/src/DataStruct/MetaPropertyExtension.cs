using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Meta;
using System.Linq;

namespace Dalritor.Core.DataStruct
{
    public static class MetaPropertyExtension
    {
        #region Получение данных о мета материалах

        /// <summary>
        /// Получение запрета для типа данных
        /// </summary>
        public static bool IsSystemOnly(this EntityType entityType)
        {
            return SystemOnlyMetaProperty.GetIsSystemOnly(entityType);
        }

        /// <summary>
        /// Получение видимости для типа данных
        /// </summary>
        public static bool IsVisible(this EntityType entityType)
        {
            // Visible only when the type is browsable and not system-only; IsBrowsable checks the
            // first condition alone.
            return UIMetaProperty.GetBrowsable(entityType) && !SystemOnlyMetaProperty.GetIsSystemOnly(entityType);
        }
        public static bool IsBrowsable(this EntityType entityType)
        {
            return UIMetaProperty.GetBrowsable(entityType);
        }
        #endregion

        #region Методы проверки обязательности

        /// <summary>
        /// True when at least one property's mandatory rule evaluates to true; a type with no
        /// properties gives false.
        /// </summary>
        public static bool HasMandatoryProperties(EntityType entityType, IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing)
        {
            return entityType.GetProperties().Any(property => MandatoryMetaProperty.GetMandatory(property, expressionEvaluator, expressionParsing));
        }

        #endregion
    }
}
