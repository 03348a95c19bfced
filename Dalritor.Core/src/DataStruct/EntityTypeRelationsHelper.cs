/*
 * Builds indented, human-readable reports of where a type or a property is referenced elsewhere in
 * the model, and computes the usage flags behind those reports. The two GetRelatedTypeCaptions
 * overloads take groups from Model.GetRelatedTypes: each group is keyed by a type and pairs
 * members with TypeReferenceSite flags. The overloads turn the flags into text through
 * GetUsageString. The extension methods parse the expression strings kept in a member's meta
 * properties (mask, read-only, filter, mandatory, container, result type, validation rules) and OR
 * together a flag for each kind of place where the target type or property is used. A string that
 * does not parse adds no flag.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using System;
using System.Linq;
using System.Text;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// All members are stateless; every parser, entity manager and validator is passed in by the
    /// caller on each call.
    /// </summary>
    public static class EntityTypeRelationsHelper
    {
        /// <summary>
        /// Report for a whole type: groups keyed by the type itself are skipped, and so are members
        /// declared by the type, so only references from other types are listed.
        /// </summary>
        public static string GetRelatedTypeCaptions(EntityType entityType, IExpressionParsing expressionParsing, IEntityManager entityManager, IExpressionValidator expressionValidator)
        {
            // Each group value maps a member to the flags describing how that member uses the
            // type.
            var relatedMembertypes = Model.GetRelatedTypes(entityType, expressionParsing, entityManager, expressionValidator);

            var typeText = new StringBuilder();
            foreach (var typeGroup in relatedMembertypes)
            {
                // Empty groups and the type's own group are ignored, so they never produce a
                // heading.
                if (typeGroup.Value.Count != 0 && typeGroup.Key != entityType)
                {
                    var memberText = new StringBuilder();
                    foreach (var memberKeyValue in typeGroup.Value)
                    {
                        // A property member gets a quoted caption line followed by one line per
                        // usage flag.
                        if (memberKeyValue.Key is IRuntimePropertyInfo memberInfo)
                        {
                            // Members declared on the inspected type itself are left out. A group
                            // whose members are all of this kind ends with empty memberText, so
                            // its type line is not written either.
                            if (memberInfo.DeclaringType != entityType)
                            {
                                memberText.AppendLine($"\t\t'{PropertyUIHelper.GetCaption(memberInfo)}'");
                                memberText.Append(GetUsageString(memberKeyValue.Value));
                            }
                        }
                        else
                        {
                            // A member that is not a property is written as a single resource
                            // line, with no usage flags under it.
                            memberText.AppendLine($"\t\t{Resources.UsageDisplay}");
                        }
                    }

                    // Output layout: one fixed heading line, written only once and just before the
                    // first type that has content. Then one tab before each type caption, two
                    // before each member and three before each usage. With nothing found, the
                    // result is an empty string.
                    if (memberText.Length > 0)
                    {
                        if (typeText.Length <= 0)
                            typeText.AppendLine("Модель");

                        typeText.AppendLine($"\t'{typeGroup.Key.GetCaption()}'");
                        typeText.Append($"{memberText}");
                    }
                }
            }

            return typeText.ToString();
        }

        /// <summary>
        /// Report for a single property. Unlike the type overload, no group or member is filtered
        /// out except empty groups.
        /// </summary>
        public static string GetRelatedTypeCaptions(IRuntimePropertyInfo entityPropertyInfo, IExpressionParsing expressionParsing, IEntityManager entityManager, IExpressionValidator expressionValidator)
        {
            // Related types are computed from the property rather than from a type, so groups may
            // include the property's own declaring type.
            var relatedMembertypes = Model.GetRelatedTypes(entityPropertyInfo, expressionParsing, entityManager, expressionValidator);

            var typeText = new StringBuilder();
            foreach (var typeGroup in relatedMembertypes)
            {
                if (typeGroup.Value.Count != 0)
                {
                    var memberText = new StringBuilder();
                    foreach (var memberKeyValue in typeGroup.Value)
                    {
                        if (memberKeyValue.Key is IRuntimePropertyInfo memberInfo)
                        {
                            memberText.AppendLine($"\t\t'{PropertyUIHelper.GetCaption(memberInfo)}'");
                            memberText.Append(GetUsageString(memberKeyValue.Value));
                        }
                        else
                        {
                            // A non-property member is reported under a fixed literal caption and
                            // still gets its usage lines, unlike the type overload.
                            memberText.AppendLine("\t\t'Метасвойства типа'");
                            memberText.Append(GetUsageString(memberKeyValue.Value));
                        }
                    }

                    // Same heading-once logic as the type overload: the heading is added before
                    // the first non-empty type block.
                    if (memberText.Length > 0)
                    {
                        if (typeText.Length <= 0)
                            typeText.AppendLine("Модель");

                        typeText.AppendLine($"\t'{typeGroup.Key.GetCaption()}'");
                        typeText.Append($"{memberText}");
                    }
                }
            }

            return typeText.ToString();
        }

        /// <summary>
        /// Writes one three-tab-indented line for each recognised flag set in the mask, in a fixed
        /// order. Flags checked here but not set add nothing, and a mask with none of them yields
        /// an empty string.
        /// </summary>
        private static string GetUsageString(TypeReferenceSite typeReferenceSite)
        {
            StringBuilder txtUsages = new StringBuilder();

            // Ссылки
            if ((typeReferenceSite & TypeReferenceSite.Reference) != 0)
                txtUsages.AppendLine($"\t\t\t{Resources.UsageReference}");

            // Массивы
            if ((typeReferenceSite & TypeReferenceSite.Array) != 0)
                txtUsages.AppendLine($"\t\t\t{Resources.UsageArray}");

            // Формула (обычная и аггрегации)
            if ((typeReferenceSite & TypeReferenceSite.Expression) != 0 || (typeReferenceSite & TypeReferenceSite.AggregationExpression) != 0)
                txtUsages.AppendLine($"\t\t\t{Resources.UsageExpression}");

            // Маска 
            if ((typeReferenceSite & TypeReferenceSite.Pattern) != 0)
                txtUsages.AppendLine($"\t\t\t{Resources.UsagePattern}");

            // Фильтр
            if ((typeReferenceSite & TypeReferenceSite.Filter) != 0)
                txtUsages.AppendLine($"\t\t\t{Resources.UsageFilter}");

            // Контейнер
            if ((typeReferenceSite & TypeReferenceSite.ContainerType) != 0)
                txtUsages.AppendLine($"\t\t\tконтейнер");

            // Результат
            if ((typeReferenceSite & TypeReferenceSite.ResultType) != 0)
                txtUsages.AppendLine($"\t\t\tрезультат");

            // Кластерный индекс 
            if ((typeReferenceSite & TypeReferenceSite.ClusteredIndex) != 0)
                txtUsages.AppendLine($"\t\t\tкластерный индекс");

            // Сортировка
            if ((typeReferenceSite & TypeReferenceSite.EntitySort) != 0)
                txtUsages.AppendLine($"\t\t\tсортировка");

            // Индексы
            if ((typeReferenceSite & TypeReferenceSite.Index) != 0)
                txtUsages.AppendLine($"\t\t\tиндекс");

            // Фильтры индексов
            if ((typeReferenceSite & TypeReferenceSite.IndexFilter) != 0)
                txtUsages.AppendLine($"\t\t\tфильтр индекса");

            // Свойство обязательно
            if ((typeReferenceSite & TypeReferenceSite.Mandatory) != 0)
                txtUsages.AppendLine($"\t\t\tобязательность");

            // Свойство только для чтения
            if ((typeReferenceSite & TypeReferenceSite.ReadOnly) != 0)
                txtUsages.AppendLine($"\t\t\tтолько для чтения");

            // Правила валидации
            if ((typeReferenceSite & TypeReferenceSite.Validation) != 0)
                txtUsages.AppendLine($"\t\t\tправила валидации");

            // Дочерние типы
            if ((typeReferenceSite & TypeReferenceSite.ReferenceChildTypes) != 0)
                txtUsages.AppendLine($"\t\t\tдочерние типы");


            // Expression and AggregationExpression share one line. For example, a value with
            // Reference, Expression and AggregationExpression set gives two lines: the reference
            // line and one expression line.
            return txtUsages.ToString();
        }

        /// <summary>
        /// Returns flags rather than a bool, despite the name. Each meta-property expression on the
        /// property that mentions entityType adds its own flag. For example, a mask and a filter
        /// that both reference the type give Expression | Filter.
        /// </summary>
        public static TypeReferenceSite IsTypeUsedInExpressions(this IRuntimePropertyInfo propertyInfo, EntityType entityType, IExpressionParsing expressionParsing, IEntityManager entityManager, IExpressionValidator expressionValidator)
        {
            TypeReferenceSite usageInfo = TypeReferenceSite.None;
            // The helper is built from the property's model; it supplies the expected result types
            // used when parsing the mask and the container expression.
            var expressionHellper = new Editors.Expressions.ExpressionHelper(propertyInfo.GetModel());
            // Маска
            string pattern = PatternMetaProperty.GetPattern(propertyInfo);
            // Each block requires both that the meta property is set and that its string is
            // non-empty. The string is read before the IsSet check, but it is used only when both
            // hold.
            if (PatternMetaProperty.IsPatternSet(propertyInfo) && !string.IsNullOrEmpty(pattern))
            {
                var entityTypeContext = new EntityTypeContext(propertyInfo.ReflectedType);
                var expression = expressionParsing.Parse(pattern, entityTypeContext, expressionHellper.GetObjectType(propertyInfo), expressionValidator, out bool isParsedSuccessfully);
                // A mask that refers to the type is reported as Expression, not as Pattern.
                if (isParsedSuccessfully && expression.GetUsedTypes(entityTypeContext, entityManager).Contains(entityType))
                    usageInfo |= TypeReferenceSite.Expression;
            }

            // Только для чтения
            string readOnly = ReadOnlyMetaProperty.GetReadOnlyString(propertyInfo);
            if (EntityMemberInfo.ReadOnlyStringMetaProperty.IsSet(propertyInfo) && !string.IsNullOrEmpty(readOnly))
            {
                var entityTypeContext = new EntityTypeContext(propertyInfo.ReflectedType);
                // Read-only, filter and mandatory strings are parsed as filters, while mask and
                // container strings are parsed as expressions with an expected result type.
                var expression = expressionParsing.ParseFilter(readOnly, entityTypeContext, expressionValidator, out bool parseSuccess);
                if (parseSuccess && expression.GetUsedTypes(entityTypeContext, entityManager).Contains(entityType))
                    usageInfo |= TypeReferenceSite.ReadOnly;
            }

            // Фильтр (для справочников и справочных значений)
            string filter = DataMetaProperty.GetFilter(propertyInfo);
            if (EntityPropertyInfo.FilterMetaProperty.IsSet(propertyInfo) && !string.IsNullOrEmpty(filter))
            {
                // The filter is parsed in a context built from the property itself; the other
                // blocks use the property's ReflectedType.
                var entityTypeContext = new EntityTypeContext(propertyInfo);
                var expression = expressionParsing.ParseFilter(filter, entityTypeContext, expressionValidator, out bool parseSuccess);
                if (parseSuccess && expression.GetUsedTypes(entityTypeContext, entityManager).Contains(entityType))
                    usageInfo |= TypeReferenceSite.Filter;
            }

            // Обязательность (для справочников и справочных значений)
            string mandatoryPattern = MandatoryMetaProperty.GetMandatoryPattern(propertyInfo);
            if (EntityPropertyInfo.MandatoryStringMetaProperty.IsSet(propertyInfo) && !string.IsNullOrEmpty(mandatoryPattern))
            {
                var entityTypeContext = new EntityTypeContext(propertyInfo.ReflectedType);
                var expression = expressionParsing.ParseFilter(mandatoryPattern, entityTypeContext, expressionValidator, out bool parseSuccess);
                if (parseSuccess && expression.GetUsedTypes(entityTypeContext, entityManager).Contains(entityType))
                    usageInfo |= TypeReferenceSite.Mandatory;
            }

            // Контейнер (для редактора выражений)
            string containerType = ExpressionEditorMetaProperty.GetContainerType(propertyInfo);
            if (EntityPropertyInfo.ContainerTypeMetaProperty.IsSet(propertyInfo) && !string.IsNullOrEmpty(containerType))
            {
                var entityTypeContext = new EntityTypeContext(propertyInfo.ReflectedType);
                // The container string is parsed with the data-type type as its expected result.
                var expression = expressionParsing.Parse(containerType, entityTypeContext, expressionHellper.DataTypeType, expressionValidator, out bool isParsedSuccessfully);
                if (isParsedSuccessfully && expression.GetUsedTypes(entityTypeContext, entityManager).Contains(entityType))
                    usageInfo |= TypeReferenceSite.ContainerType;
            }

            // Тип значения (для редактора выражений)
            string resultType = ExpressionEditorMetaProperty.GetResultType(propertyInfo);
            if (EntityPropertyInfo.ResultTypeMetaProperty.IsSet(propertyInfo) && !string.IsNullOrEmpty(resultType))
            {
                // The result type is not parsed. It matches only when the stored string equals the
                // type's Name exactly, including case.
                if (resultType == entityType.Name)
                   usageInfo |= TypeReferenceSite.ResultType;
            }
            return usageInfo;
        }

        /// <summary>
        /// Property-on-property variant: it checks whether the meta-property expressions of
        /// propertyInfo refer to entityPropertyInfo. A used property matches when both its Name and
        /// its DeclaringType equal the target's, not by object identity.
        /// </summary>
        public static TypeReferenceSite GetPropertyUsedInExpressions(this IRuntimePropertyInfo propertyInfo, IRuntimePropertyInfo entityPropertyInfo, IExpressionParsing expressionParsing, IEntityManager entityManager, IExpressionValidator expressionValidator)
        {
            TypeReferenceSite usageInfo = TypeReferenceSite.None;
            var expressionHellper = new Editors.Expressions.ExpressionHelper(propertyInfo.GetModel());
            // Только для чтения
            string readOnly = ReadOnlyMetaProperty.GetReadOnlyString(propertyInfo);
            if (EntityMemberInfo.ReadOnlyStringMetaProperty.IsSet(propertyInfo) && !string.IsNullOrEmpty(readOnly))
            {
                var entityTypeContext = new EntityTypeContext(propertyInfo.ReflectedType);
                var expression = expressionParsing.ParseFilter(readOnly, entityTypeContext, expressionValidator, out bool parseSuccess);
                // A read-only expression that uses the target property adds the ReadOnly flag.
                if (parseSuccess && expression.GetUsedProperties(entityTypeContext, entityManager).Any(pair => entityPropertyInfo.Name == pair.Key.Name && entityPropertyInfo.DeclaringType == pair.Key.DeclaringType))
                    usageInfo |= TypeReferenceSite.ReadOnly;
            }

            // Маска
            string pattern = PatternMetaProperty.GetPattern(propertyInfo);
            if (PatternMetaProperty.IsPatternSet(propertyInfo) && !string.IsNullOrEmpty(pattern))
            {
                var entityTypeContext = new EntityTypeContext(propertyInfo.ReflectedType);
                var expression = expressionParsing.Parse(pattern, entityTypeContext, expressionHellper.GetObjectType(propertyInfo), expressionValidator, out bool isParsedSuccessfully);
                if (isParsedSuccessfully)
                    usageInfo = expression.GetUsedProperties(entityTypeContext, entityManager).Where(pair => entityPropertyInfo.Name == pair.Key.Name && entityPropertyInfo.DeclaringType == pair.Key.DeclaringType).Select(pair => pair.Value).Aggregate(usageInfo, (current, usage) => current | usage);
            }

            // Фильтр (для справочников и справочных значений)
            {
                string filter = DataMetaProperty.GetFilter(propertyInfo);
                if (EntityPropertyInfo.FilterMetaProperty.IsSet(propertyInfo) && !string.IsNullOrEmpty(filter))
                {
                    // As in IsTypeUsedInExpressions, the filter context is built from the property
                    // rather than from its ReflectedType.
                    var entityTypeContext = new EntityTypeContext(propertyInfo);
                    var expression = expressionParsing.ParseFilter(filter, entityTypeContext, expressionValidator, out bool parseSuccess);
                    if (parseSuccess && expression.GetUsedProperties(entityTypeContext, entityManager).Any(pair => entityPropertyInfo.Name == pair.Key.Name && entityPropertyInfo.DeclaringType == pair.Key.DeclaringType))
                        usageInfo |= TypeReferenceSite.Filter;
                }
            }

            // Обязательность (для справочников и справочных значений)
            {
                string mandatoryPattern = MandatoryMetaProperty.GetMandatoryPattern(propertyInfo);
                if (EntityPropertyInfo.MandatoryStringMetaProperty.IsSet(propertyInfo) && !string.IsNullOrEmpty(mandatoryPattern))
                {
                    var entityTypeContext = new EntityTypeContext(propertyInfo.ReflectedType);
                    var expression = expressionParsing.ParseFilter(mandatoryPattern, entityTypeContext, expressionValidator, out bool parseSuccess);
                    if (parseSuccess && expression.GetUsedProperties(entityTypeContext, entityManager).Any(pair => entityPropertyInfo.Name == pair.Key.Name && entityPropertyInfo.DeclaringType == pair.Key.DeclaringType))
                        usageInfo |= TypeReferenceSite.Mandatory;
                }
            }

            // Контейнер (для редактора выражений)
            {
                string containerType = ExpressionEditorMetaProperty.GetContainerType(propertyInfo);
                if (EntityPropertyInfo.ContainerTypeMetaProperty.IsSet(propertyInfo) && !string.IsNullOrEmpty(containerType))
                {
                    var entityTypeContext = new EntityTypeContext(propertyInfo.ReflectedType);
                    var expression = expressionParsing.Parse(containerType, entityTypeContext, expressionHellper.DataTypeType, expressionValidator, out bool isParsedSuccessfully);
                    if (isParsedSuccessfully && expression.GetUsedProperties(entityTypeContext, entityManager).Any(pair => entityPropertyInfo.Name == pair.Key.Name && entityPropertyInfo.DeclaringType == pair.Key.DeclaringType))
                        usageInfo |= TypeReferenceSite.ContainerType;
                }
            }
            // Flags from the filter, mandatory and container blocks are only ever ORed in, so they
            // cannot remove earlier results.
            return usageInfo;
        }

        /// <summary>
        /// Type-level variant: it looks for entityPropertyInfo in the type's own read-only
        /// expression and in its validation rules, using the same Name-plus-DeclaringType match.
        /// </summary>
        public static TypeReferenceSite GetPropertyUsedInExpressions(this EntityType entityType, IRuntimePropertyInfo entityPropertyInfo, IExpressionParsing expressionParsing, IEntityManager entityManager, IExpressionValidator expressionValidator)
        {
            TypeReferenceSite usageInfo = TypeReferenceSite.None;
            // Только для чтения
            {
                string readOnly = ReadOnlyMetaProperty.GetReadOnlyString(entityType);
                if (EntityMemberInfo.ReadOnlyStringMetaProperty.IsSet(entityType) && !string.IsNullOrEmpty(readOnly))
                {
                    var entityTypeContext = new EntityTypeContext(entityType);
                    var expression = expressionParsing.ParseFilter(readOnly, entityTypeContext, expressionValidator, out bool parseSuccess);
                    if (parseSuccess && expression.GetUsedProperties(entityTypeContext, entityManager).Any(pair => entityPropertyInfo.Name == pair.Key.Name && entityPropertyInfo.DeclaringType == pair.Key.DeclaringType))
                        usageInfo |= TypeReferenceSite.ReadOnly;
                }
            }

            // Правила валидации
            {
                // Validation rules are examined only when the checklist meta property is set on
                // the type; otherwise only the ReadOnly flag can result.
                if (ReferenceModelEntityType.ChecklistMetaProperty.IsSet(entityType))
                {
                    // Rules are fetched with the Medium importance argument, and each rule is
                    // checked independently. One matching rule is enough to set the Validation
                    // flag.
                    var checkCollection = ValidationMetaProperty.GetCheckCollection(entityType, ValidationRuleImportance.Medium);
                    foreach (var item in checkCollection)
                    {
                        var entityTypeContext = new EntityTypeContext(entityType);
                        // Проверка применимости 
                        var expression = expressionParsing.ParseFilter(item.Condition, entityTypeContext, expressionValidator, out bool parseSuccess);
                        // The condition is parsed before this test, even when the child-type test
                        // alone decides the result. UsedForChildTypes is a semicolon-separated
                        // list of type names. For example, "A;B" on a type named "B" marks
                        // Validation whether or not the condition uses the property.
                        if (!string.IsNullOrEmpty(item.UsedForChildTypes) && item.UsedForChildTypes.Split(';').Contains(entityType.Name))
                            usageInfo |= TypeReferenceSite.Validation;
                        else if (parseSuccess && expression.GetUsedProperties(entityTypeContext, entityManager).Any(pair => entityPropertyInfo.Name == pair.Key.Name && entityPropertyInfo.DeclaringType == pair.Key.DeclaringType))
                            usageInfo |= TypeReferenceSite.Validation;
                    }
                }
            }
            // The result is empty (None) when no read-only expression or rule refers to the
            // property.
            return usageInfo;
        }
    }
}
