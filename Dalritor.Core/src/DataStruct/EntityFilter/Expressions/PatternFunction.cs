/*
 * Builds a text template from its arguments, where constant arguments are literal text and every
 * other argument is an embedded expression. Its type is the model's String entity type, and it
 * accepts however many arguments it is given. Both text forms write the operation code, then the
 * arguments in order inside ("…"), with embedded expressions in braces: ToString uses system names
 * and GetDisplayString uses display names. The type, property and combined-property collectors
 * skip constant arguments. Every property found inside an embedded expression is tagged with the
 * Pattern reference site.
 */
using Dalritor.Common.Resource.Properties;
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
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions
{
    /// <summary>
		/// Выражения:
		/// Проверка cтроки на соответствие ей скалярного шаблона
		/// </summary>
		[LocalizedDisplayName("ExpressionName_Pattern")]
        [LocalizedDescription("ExpressionDescription_Pattern", true)]
        [LocalizedDescriptionList("ExpressionArg_Pattern_1")]
        public class PatternFunction : FunctionExpression
        {
            /// <summary>
            /// Конструктор
            /// </summary>
            /// <param name="arguments"></param>
            public PatternFunction(params Expression[] arguments)
                : base(arguments)
            {
            }
            /// <summary>
            /// Определяет и возвращает тип выражения
            /// </summary>
            /// <param name="typeContext"></param>
            /// <param name="entityManager"></param>
            /// <returns></returns>
            public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
            {
                // The result type is looked up by the name "String" in the model, whatever the
                // argument types are.
                return ExpressionType.EntityType(typeContext.Model.GetEntityType("String"));
            }
            /// <summary>
            /// Количество аргументов
            /// </summary>
            protected override int ArgumentsCount
            {
                // Reports the number of arguments actually supplied, so this function has no fixed
                // arity of its own.
                get { return this.Arguments.Length; }
            }
            /// <summary>
            /// Системный код операции
            /// </summary>
            public static string OperationCode
            {
                // System name written by ToString, which finds it there by reflection on this
                // property name.
                get { return "Pattern"; }
            }
            /// <summary>
            /// Отображаемый код операции
            /// </summary>
            public static string DisplayOperationCode
            {
                // Localized name written by GetDisplayString, which finds it there by reflection.
                get { return Resources.Expressions_Pattern; }
            }
            /// <summary>
            /// Клонирование
            /// </summary>
            /// <returns></returns>
            public override object Clone()
            {
                // The new instance is built from the array returned by CloneArguments, not from
                // the existing argument array.
                return new PatternFunction(this.CloneArguments());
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
                // The static property is looked up by name on the runtime type, so a subclass that
                // declares its own public static DisplayOperationCode gets its own name. The
                // instance passed to GetValue is ignored for a static property.
                string operationCode = (string)this.GetType()
                    .GetProperty("DisplayOperationCode")
                    .GetValue(this, null);
                StringBuilder fieldBuilder = new StringBuilder();
                // The output is the code, then (" followed by the arguments in order, then ").
                // Constant arguments go in through their display strings and all other arguments
                // are wrapped in braces, giving the shape Code("text{Property}").
                fieldBuilder.Append(operationCode + "(\"");
                foreach (Expression expression in Arguments)
                {
                    if (expression is ConstantExpression)
                    {
                        fieldBuilder.Append(expression.GetDisplayString(entityTypes, entityManager, expressionConverter, entityIconTable));
                    }
                    else
                    {
                        fieldBuilder.Append("{" + expression.GetDisplayString(entityTypes, entityManager, expressionConverter, entityIconTable) + "}");
                    }
                }
                fieldBuilder.Append("\")");
                return fieldBuilder.ToString();
            }
            /// <summary>
            /// Возвращает строку для правила с системными именами, классы и свойства
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // Same reflection lookup as in GetDisplayString, but for the system code
                // OperationCode.
                string operationCode = (string)this.GetType()
                    .GetProperty("OperationCode")
                    .GetValue(this, null);
                StringBuilder fieldBuilder = new StringBuilder();
                fieldBuilder.Append(operationCode + "(\"");
                foreach (Expression expression in Arguments)
                {
                    ConstantExpression constantExpression = expression as ConstantExpression;
                    if (constantExpression != null)
                    {
                        // The constant's raw Value is appended, not the constant expression's
                        // ToString. For a constant "A-" followed by an argument whose ToString is
                        // "Num", the result is Pattern("A-{Num}"). A null Value appends nothing.
                        fieldBuilder.Append(constantExpression.Value);
                    }
                    else
                    {
                        // The concatenation calls the argument's ToString, so nested expressions
                        // appear in their system form inside the braces.
                        fieldBuilder.Append("{" + expression + "}");
                    }
                }
                fieldBuilder.Append("\")");
                return fieldBuilder.ToString();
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
                // Only non-constant arguments are asked for the entity types they use.
                foreach (Expression expression in Arguments)
                {
                    if (!(expression is ConstantExpression))
                    {
                        expression.CollectUsedTypes(entityTypes, result, entityManager);
                    }
                }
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
                // Properties are collected from each non-constant argument. Every one is re-tagged
                // with the Pattern site, replacing whatever site the argument reported, before
                // being merged into the result.
                Dictionary<IRuntimePropertyInfo, TypeReferenceSite> dict = new Dictionary<IRuntimePropertyInfo, TypeReferenceSite>();
                foreach (Expression expression in Arguments)
                {
                    if (!(expression is ConstantExpression))
                    {
                        Dictionary<IRuntimePropertyInfo, TypeReferenceSite> dict1 =
                            expression.CollectUsedProperties(entityTypes, entityManager)
                                .ToDictionary(pair => pair.Key, pair => TypeReferenceSite.Pattern);
                        TargetSiteDictionaryHelper.AddTargetSiteRangeDistinct(dict, dict1);
                    }
                }
                return dict;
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
                // Combined property info is gathered only when exactly one entity type is given;
                // for none or several, an empty list is returned.
                if (entityTypes.Count != 1)
                    return new List<CombinedEntityPropertyInfo>();
                var combinedEntityPropertyInfos = new List<CombinedEntityPropertyInfo>();
                foreach (Expression expression in Arguments)
                {
                    if (!(expression is ConstantExpression))
                    {
                        // Results are appended with AddRange, so an entry found in several
                        // arguments is not deduplicated here.
                        combinedEntityPropertyInfos.AddRange(expression.GetCombinedEntityPropertyInfos(entityTypes, model));
                    }
                }
                return combinedEntityPropertyInfos;
            }
            /// <summary>
            /// Вызов парсера
            /// </summary>
            /// <typeparam name="T"></typeparam>
            /// <param name="visitor"></param>
            /// <returns></returns>
            public override T Accept<T>(IVisitor<T> visitor)
            {
                // Dispatches to the visitor's PatternFunction overload.
                return visitor.Visit(this);
            }
            /// <summary>
            /// Копирование
            /// </summary>
            /// <returns></returns>
            public override Expression Copy(params Expression[] args)
            {
                // Builds a new PatternFunction directly over the given arguments, without cloning
                // them.
                return new PatternFunction(args);
            }
        }
}
