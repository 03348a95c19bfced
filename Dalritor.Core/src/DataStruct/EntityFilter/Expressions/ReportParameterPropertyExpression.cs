using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;
using Dalritor.Core.Helpers;
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Reflection;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions
{
    /// <summary>
		/// Рабочий параметр
		/// </summary>
        public class ReportParameterPropertyExpression : EntityPropertyExpression
        {
            /// <summary>
            /// Конструктор
            /// </summary>
            /// <param name="fieldName"></param>
            public ReportParameterPropertyExpression(string fieldName)
                : base(fieldName)
            {
            }
            /// <summary>
            /// Конструктор copy
            /// </summary>
            /// <param name="args"></param>
            public ReportParameterPropertyExpression(params Expression[] args)
                : this((string)(args[0] as ConstantExpression).Value)
            {
            }
            /// <summary>
            /// Отображаемое имя рабочего параметра
            /// </summary>
            public static readonly string ReportParameterCaption = Resources.Expression_ReportParameter;
            /// <summary>
            /// Определяет и возвращает тип выражения
            /// </summary>
            /// <param name="typeContext"></param>
            /// <param name="entityManager"></param>
            /// <returns></returns>
            public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
            {
                if (string.IsNullOrEmpty(FieldName))
                {
                    // An empty or null field name means the parameter set as a whole, so the type
                    // is the context's Parameters entity type.
                    return ExpressionType.EntityType(typeContext.Parameters);
                }
                // The property is resolved against the Parameters type, not the filtered entity.
                // If it cannot be resolved, the expression has an empty type.
                IRuntimePropertyInfo prop = GetProperty(typeContext);
                if (prop == null)
                {
                    return ExpressionType.Empty();
                }
                ExpressionType type = ExpressionType.PropertyTypeWithChildTypes(prop);
                // Array-valued parameters are wrapped so that callers treat the result as a
                // collection of the property type.
                if (MetaPropertyHelper.IsArrayTypeProperty(prop))
                {
                     return ExpressionType.ArrayEntityType(type);
                }
                return type;
            }
            /// <summary>
            /// Возвращает строку для правила с системными именами, классы и свойства
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // The "$ReportParameter$" prefix is what distinguishes a run-time parameter from
                // an ordinary property path in the system string. For example, field
                // "Period.Start" gives "$ReportParameter$Period.Start".
                return string.Format("{0}{1}", "$ReportParameter$", FieldName);
            }
            /// <summary>
            /// Клонирование
            /// </summary>
            /// <returns></returns>
            public override object Clone()
            {
                return new ReportParameterPropertyExpression(FieldName);
            }

            /// <summary>
            /// Оптимизация выражения
            /// </summary>
            /// <param name="context"></param>
            /// <returns></returns>
            public override Expression Optimize(EntityTypeContext context)
            {
                // A parameter reference has nothing to simplify, so the same instance is returned
                // rather than a copy.
                return this;
            }
            /// <summary>
            /// Возвращает строку для правила с отобращаемыми именами, классы и свойства
            /// </summary>
            /// <param name="entityTypes"></param>
            /// <param name="entityManager"></param>
            /// <param name="expressionConverter"></param>
            /// <param name="entityIconTable"></param>
            /// <returns></returns>
            public override string GetDisplayString(EntityTypeContext entityTypes, IEntityManager entityManager, IExpressionConverter expressionConverter, IEntityIconTable entityIconTable)
            {
                if (string.IsNullOrEmpty(FieldName))
                {
                    // Without a field name, only the localized caption is shown.
                    return ReportParameterCaption;
                }
                // System property names along the dotted path are translated to display names on
                // the Parameters type, then prefixed with the caption and a dot.
                return string.Format("{0}.{1}", ReportParameterCaption,
                    NamesConversionUtils.ConsecutivePropNamesSystemToDisplay(entityTypes.Parameters, FieldName));
            }
            /// <summary>
            /// Собирает используемые типы
            /// </summary>
            /// <param name="entityTypes"></param>
            /// <param name="result"></param>
            /// <param name="entityManager"></param>
            protected internal override void CollectUsedTypes(
                EntityTypeContext entityTypes, HashSet<EntityType> result, IEntityManager entityManager)
            {
                // The Parameters type is always recorded as used, even when no field name is set.
                result.Add(entityTypes.Parameters);
                CollectUsedTypesFromProperty(entityTypes.Parameters, FieldName, result);
            }
            /// <summary>
            /// Собирает используемые свойства
            /// </summary>
            /// <param name="entityTypes"></param>
            /// <param name="entityManager"></param>
            /// <returns></returns>
            protected internal override Dictionary<IRuntimePropertyInfo, TypeReferenceSite> CollectUsedProperties(
                EntityTypeContext entityTypes, IEntityManager entityManager)
            {
                // Properties are looked up in a context rooted at the Parameters type, so the path
                // resolves against parameters rather than the filtered entity.
                return base.CollectUsedProperties(new EntityTypeContext(entityTypes.Parameters), entityManager);
            }

            /// <summary>
            /// Получить информацию о свойствах и их предках, которые входят в выражения: множественное свойство у родительского типа и кол-во объектов больше 0
            /// </summary>
            /// <param name="entityTypes"></param>
            /// <param name="model"></param>
            /// <returns></returns>
            protected internal override List<CombinedEntityPropertyInfo> GetCombinedEntityPropertyInfos(
                List<EntityType> entityTypes, IModel model)
            {
                // Parameter properties never take part in combined entity property info, so the
                // list is always empty.
                return new List<CombinedEntityPropertyInfo>();
            }

            /// <summary>
            /// Возвращает тип, в котором описано свойство
            /// </summary>
            /// <param name="entityTypes"></param>
            /// <returns></returns>
            public override EntityType GetPropertyType(EntityTypeContext entityTypes)
            {
                if (string.IsNullOrEmpty(FieldName))
                {
                    // When no field is set, the owning type is the Parameters type itself.
                    return entityTypes.Parameters;
                }
                return base.GetPropertyType(new EntityTypeContext(entityTypes.Parameters));
            }
            /// <summary>
            /// Возвращает свойство
            /// </summary>
            /// <param name="entityType"></param>
            /// <returns></returns>
            public override IRuntimePropertyInfo GetProperty(EntityType entityType)
            {
                // A null field name yields no property. An empty string still goes to the base
                // lookup here, unlike the IsNullOrEmpty checks elsewhere.
                return FieldName != null
                           ? base.GetProperty(entityType)
                           : null;
            }
            /// <summary>
            /// Возвращает свойство
            /// </summary>
            /// <param name="entityTypes"></param>
            /// <returns></returns>
            public override IRuntimePropertyInfo GetProperty(EntityTypeContext entityTypes)
            {
                // A parameter can only be resolved when a field name is set and the context
                // provides a Parameters type. Otherwise the result is null.
                if (FieldName == null)
                {
                    return null;
                }
                if (entityTypes.Parameters != null)
                {
                    return base.GetProperty(new EntityTypeContext(entityTypes.Parameters));
                }
                return null;
            }
            /// <summary>
            /// Удаляет из строки префикс рабочего параметра
            /// </summary>
            /// <param name="systemString"></param>
            /// <returns></returns>
            public static string FixSystemString(string systemString)
            {
                // Only the display caption followed by a dot is stripped. For example, with
                // caption "P", "P.Date" becomes "Date", while "P" alone is left unchanged. A null
                // input throws.
                if (systemString.StartsWith(ReportParameterCaption + "."))
                {
                    systemString = systemString.Substring(ReportParameterCaption.Length + 1);
                }
                return systemString;
            }
            /// <summary>
            /// Вызов парсера
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <param name="visitor"></param>
            /// <returns></returns>
            public override T Accept<T>(IVisitor<T> visitor)
            {
                return visitor.Visit(this);
            }
            /// <summary>
            /// Копирование
            /// </summary>
            /// <returns></returns>
            public override Expression Copy(params Expression[] args)
            {
                // The first argument must be a ConstantExpression holding a string, or the copy
                // constructor throws.
                return new ReportParameterPropertyExpression(args);
            }
        }
}
