/*
 * Exposes metadata lookups as extension methods on EntityType, IRuntimePropertyInfo and
 * IObjectMetaPropertyProvider. Each method forwards its argument to a static accessor on one
 * meta-property class (UIMetaProperty, SystemOnlyMetaProperty, DataMetaProperty and others), so
 * callers can read metadata off the object itself. The class holds no state, and its methods need
 * no particular call order. SetEntityOrder is the only method here that writes; the rest only
 * read. HasMandatoryProperties is a plain static method rather than an extension, and it combines
 * the mandatory rule over a type's properties.
 */
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Meta;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.DataStruct.Meta;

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

        /// <summary>
        /// Describes the type; the IRuntimePropertyInfo overload further down calls the same
        /// UIMetaProperty.GetDescription with a property instead.
        /// </summary>
        public static string GetDescription(this EntityType entityType)
        {
            return UIMetaProperty.GetDescription(entityType);
        }

        public static bool GetVersionControl(this EntityType entityType)
        {
            return VersionControlMetaProperty.GetVersionControl(entityType);
        }

        /// <summary>
        /// The importance argument defaults to Medium when omitted. How it narrows the returned
        /// items is decided inside ValidationMetaProperty.GetCheckCollection, not here.
        /// </summary>
        public static IEnumerable<EntityCheckItem> GetCheckCollection(this EntityType entityType,
            ValidationRuleImportance importance = ValidationRuleImportance.Medium)
        {
            return ValidationMetaProperty.GetCheckCollection(entityType, importance);
        }

        public static string GetDisplayName(this IRuntimePropertyInfo property)
        {
            return UIMetaProperty.GetDisplayName(property);
        }

        public static string GetCategory(this IRuntimePropertyInfo property)
        {
            return UIMetaProperty.GetCategory(property);
        }

        public static bool GetUsePattern(this IRuntimePropertyInfo property)
        {
            return PatternMetaProperty.GetUsePattern(property);
        }

        public static string GetPattern(this IRuntimePropertyInfo property)
        {
            return PatternMetaProperty.GetPattern(property);
        }

        public static string GetArrayEntityTypeName(this IRuntimePropertyInfo property)
        {
            return ArrayMetaProperty.GetArrayEntityTypeName(property);
        }

        /// <summary>
        /// Needs an evaluator and a parser as well as the property, and passes both unchanged to
        /// MandatoryMetaProperty.GetMandatory. HasMandatoryProperties calls that same accessor for
        /// each property of a type.
        /// </summary>
        public static bool GetMandatory(this IRuntimePropertyInfo property, IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing)
        {
            return MandatoryMetaProperty.GetMandatory(property, expressionEvaluator, expressionParsing);
        }

        /// <summary>
        /// Property-level system-only flag; the EntityType and IObjectMetaPropertyProvider
        /// overloads also call SystemOnlyMetaProperty.GetIsSystemOnly, each with its own argument
        /// type.
        /// </summary>
        public static bool GetIsSystemOnly(this IRuntimePropertyInfo property)
        {
            return SystemOnlyMetaProperty.GetIsSystemOnly(property);
        }

        public static int GetMaxLength(this IRuntimePropertyInfo property)
        {
            return MaxLengthMetaProperty.GetMaxLength(property);
        }

        public static CustomEnum GetItemList(this IRuntimePropertyInfo property)
        {
            return ItemListMetaProperty.GetItemList(property);
        }

        /// <summary>
        /// The filter text the property's meta data gives for its values (empty when none).
        /// </summary>
        public static string GetFilter(this IObjectMetaPropertyProvider property)
        {
            return DataMetaProperty.GetFilter(property);
        }

        /// <summary>
        /// Reads from DataMetaProperty, like GetFilter and GetFilterExpression, but takes an
        /// IRuntimePropertyInfo where GetFilter takes the broader IObjectMetaPropertyProvider.
        /// </summary>
        public static EntityType[] GetChildTypes(this IRuntimePropertyInfo property)
        {
            return DataMetaProperty.GetChildTypes(property);
        }

        /// <summary>
        /// Takes the entity that contains the property and a parser, and passes both with the
        /// property to DataMetaProperty.GetFilterExpression, which builds the Expression returned.
        /// </summary>
        public static Expression GetFilterExpression(this IRuntimePropertyInfo property, IEntity containerEntity, IExpressionParsing expressionParsing)
        {
            return DataMetaProperty.GetFilterExpression(property, containerEntity, expressionParsing);
        }

        /// <summary>
        /// Returns the same value as IsBrowsable, since both call UIMetaProperty.GetBrowsable with
        /// the same argument.
        /// </summary>
        public static bool GetBrowsable(this EntityType entityType)
        {
            return UIMetaProperty.GetBrowsable(entityType);
        }

        /// <summary>
        /// The clustered index and its uniqueness are two separate lookups on
        /// SystemInfoMetaProperty; callers needing both make two calls.
        /// </summary>
        public static string GetClusteredIndex(this EntityType entityType)
        {
            return SystemInfoMetaProperty.GetClusteredIndex(entityType);
        }

        public static bool GetClusteredIndexUnique(this EntityType entityType)
        {
            return SystemInfoMetaProperty.GetClusteredIndexUnique(entityType);
        }

        public static DeletePolicy GetDeletePolicy(this IRuntimePropertyInfo property)
        {
            return DeletePolicyMetaProperty.GetDeletePolicy(property);
        }

        /// <summary>
        /// Precision and scale come from the same PrecisionMetaProperty class but through separate
        /// accessors.
        /// </summary>
        public static int GetPrecision(this IRuntimePropertyInfo property)
        {
            return PrecisionMetaProperty.GetPrecision(property);
        }

        public static int GetScale(this IRuntimePropertyInfo property)
        {
            return PrecisionMetaProperty.GetScale(property);
        }

        public static string GetDescription(this IRuntimePropertyInfo property)
        {
            return UIMetaProperty.GetDescription(property);
        }

        public static bool GetIsSystemOnly(this IObjectMetaPropertyProvider provider)
        {
            return SystemOnlyMetaProperty.GetIsSystemOnly(provider);
        }

        public static bool GetShowDateTime(this IObjectMetaPropertyProvider provider)
        {
            return DateFormatMetaProperty.GetShowDateTime(provider);
        }

        /// <summary>
        /// The separator and the maximum item length both come from ListItemTypeMetaProperty for
        /// the same provider.
        /// </summary>
        public static string GetListItemSeparator(this IObjectMetaPropertyProvider provider)
        {
            return ListItemTypeMetaProperty.GetListItemSeparator(provider);
        }

        public static int GetMaxItemLength(this IObjectMetaPropertyProvider provider)
        {
            return ListItemTypeMetaProperty.GetMaxItemLength(provider);
        }

        public static string GetEntityOrder(this IObjectMetaPropertyProvider provider)
        {
            return EntityOrderMetaProperty.GetEntityOrder(provider);
        }

        /// <summary>
        /// The one write in this class; GetEntityOrder reads back through the same
        /// EntityOrderMetaProperty class.
        /// </summary>
        public static void SetEntityOrder(this IObjectMetaPropertyProvider provider, string entityOrder)
        {
            EntityOrderMetaProperty.SetEntityOrder(provider, entityOrder);
        }

        /// <summary>
        /// Generic read for any DependencyMetaProperty&lt;T&gt; that has no named helper above; T
        /// is inferred from the metaProperty argument, so no type argument is written at the call
        /// site.
        /// </summary>
        public static T GetValue<T>(this IObjectMetaPropertyProvider provider, DependencyMetaProperty<T> metaProperty)
        {
            return MetaProperty.GetValue(provider, metaProperty);
        }
        #endregion

        #region Методы проверки обязательности

        /// <summary>
        /// True when at least one property's mandatory rule evaluates to true; a type with no
        /// properties gives false.
        /// </summary>
        public static bool HasMandatoryProperties(EntityType entityType, IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing)
        {
            // Any stops at the first property whose rule is true, so the rules of later properties
            // are not evaluated. With three properties where the second is mandatory, the third is
            // never checked. Because this is not an extension method, callers write
            // MetaPropertyExtension.HasMandatoryProperties(type, evaluator, parser).
            return entityType.GetProperties().Any(property => MandatoryMetaProperty.GetMandatory(property, expressionEvaluator, expressionParsing));
        }

        #endregion
    }
}
