/*
 * Base class for expressions that apply one operator to a variable-length list of operands, held
 * in a list copied at construction. Subclasses supply three operator codes: SystemOpCode for the
 * prefix form built by ToString, DisplayOpCode placed between operands by GetDisplayString, and
 * SqlOpCode. Collection of types, properties and combined property info walks the operands in
 * order and merges their results. Optimize rebuilds the expression through the subclass Copy from
 * optimized operands, so the concrete type is kept. GetAllOperandsInExpression flattens nested
 * multi-operations of any kind into their leaf operands.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;
using Dalritor.Core.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions
{
    /// <summary>
    /// Мультиоперация
    /// </summary>
    public abstract class MultyExpression : Expression
    {
        /// <summary>
        /// The values are nested bit sets (0, 1, 3, 7), so OR-ing two members gives the one with
        /// more bits set: Decimal | Double = 3 = Double, and Int | String = 7 = String.
        /// </summary>
        [Flags]
        public enum OperandType
        {
            Int     = 0, // 0000 
            Decimal = 1, // 0001 
            Double  = 3, // 0011 
            String  = 7, // 0111
        }

        /// <summary>
        /// Shared with subclasses, which read it directly for cloning, optimization and rendering;
        /// the reference is readonly but the list contents are not.
        /// </summary>
        protected readonly List<Expression> OperandList;

        /// <summary>
        /// Системный код операции
        /// </summary>
        public abstract string SystemOpCode { get; }
        /// <summary>
        /// Отображаемый код операции
        /// </summary>
        protected internal abstract string DisplayOpCode { get; }
        /// <summary>
        /// Sql-код операции
        /// </summary>
        protected internal abstract string SqlOpCode { get; }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="operands"></param>
        protected MultyExpression(params Expression[] operands)
        {
            // The List constructor copies the incoming array, so later changes to the caller's
            // array do not reach this expression.
            OperandList = new List<Expression>(operands);
        }

        /// <summary>
        /// Отношения
        /// </summary>
        public Expression[] Operands
        {
            get
            {
                // Returns a new array on every call; changing that array does not alter the
                // operand list.
                return OperandList.ToArray();
            }
        }
        /// <summary>
        ///  Возвращает все отношения в выражении
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Expression> GetAllOperandsInExpression()
        {
            // Recursion descends into any nested MultyExpression, not only one with the same
            // operator, and yields leaves lazily from left to right. For example, AND(a, ADD(b,
            // c)) yields a, b, c, and the ADD node itself is never yielded.
            foreach (Expression operand in Operands)
            {
                MultyExpression multyOperand = operand as MultyExpression;
                if (multyOperand == null)
                {
                    yield return operand;
                }
                else
                {
                    foreach (Expression operandInsideMultiOperator in multyOperand.GetAllOperandsInExpression())
                    {
                        yield return operandInsideMultiOperator;
                    }
                }
            }
        }

        /// <summary>
        /// Определяет и возвращает тип выражения
        /// </summary>
        /// <param name="typeContext"></param>
        /// <param name="entityManager"></param>
        /// <returns></returns>
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            // Default typing is a list of the first operand's type. It falls back to a list of
            // AnyType when there are no operands or the first one is null. Subclasses such as AND
            // replace this with a scalar type.
            return ExpressionType.ListEntityType(OperandList.FirstOrDefault()?.GetExpressionType(typeContext, entityManager) ?? ExpressionType.AnyType());
        }
        /// <summary>
        /// Возвращает строку для правила с системными именами, классы и свойства
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            // The system form is prefix notation: the operator code, then the operands separated
            // by commas inside parentheses.
            stringBuilder.Append(SystemOpCode);
            stringBuilder.Append("( ");
            for (int i = 0; i < OperandList.Count; i++)
            {
                // Operations and nested multi-operations get their own parentheses so the nesting
                // survives in the text, e.g. MultyAndOp( a, ( MultyAddOp( b, c ) ) ).
                if (OperandList[i] is OperationExpression || OperandList[i] is MultyExpression)
                {
                    stringBuilder.Append("( ");
                }
                stringBuilder.Append(OperandList[i]);
                if (OperandList[i] is OperationExpression || OperandList[i] is MultyExpression)
                {
                    stringBuilder.Append(" )");
                }
                // No separator follows the last operand; an empty list gives just the code and "(
                // )".
                if (i != OperandList.Count - 1)
                {

                    stringBuilder.Append(", ");
                }
            }
            stringBuilder.Append(" )");
            return stringBuilder.ToString();
        }
        /// <summary>
        /// Возвращает вложенные выражения
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<Expression> GetSubExpressions()
        {
            // Hands out a copy of the operands, so callers walking sub-expressions cannot change
            // the list.
            return OperandList.ToArray();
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
            // The display form is infix with no outer parentheses: the display code sits between
            // operands with a space on each side. An addition nested as the second operand of
            // another renders as "a + ( b + c )".
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < OperandList.Count; i++)
            {
                if (OperandList[i] is OperationExpression || OperandList[i] is MultyExpression)
                {
                    stringBuilder.Append("( ");
                }
                stringBuilder.Append(OperandList[i].GetDisplayString(entityTypes, entityManager, expressionConverter, entityIconTable));
                if (OperandList[i] is OperationExpression || OperandList[i] is MultyExpression)
                {
                    stringBuilder.Append(" )");
                }
                if (i != OperandList.Count - 1)
                {
                    stringBuilder.AppendFormat(" {0} ", DisplayOpCode);
                }
            }
            return stringBuilder.ToString();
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
            // Null operands are skipped instead of being called.
            foreach (Expression operand in Operands)
            {
                operand?.CollectUsedTypes(entityTypes, result, entityManager);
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
            // Each operand contributes in two ways. If it is a property expression, every property
            // on its path from entityTypes.This is recorded with the Expression site. Whatever the
            // operand itself collects is then merged as well.
            Dictionary<IRuntimePropertyInfo, TypeReferenceSite> dict = new Dictionary<IRuntimePropertyInfo, TypeReferenceSite>();
            foreach (Expression operand in Operands)
            {
                // Rebuilt for each operand so that it holds only the current operand's path.
                Dictionary<IRuntimePropertyInfo, TypeReferenceSite> middleDict = new Dictionary<IRuntimePropertyInfo, TypeReferenceSite>();
                if (operand is EntityPropertyExpression propertyExpression)
                {
                    foreach (IRuntimePropertyInfo property in propertyExpression.GetPropertyPath(entityTypes.This).ToList())
                    {
                        middleDict[property] = TypeReferenceSite.Expression;
                    }
                    TargetSiteDictionaryHelper.AddTargetSiteRangeDistinct(dict, middleDict);
                }

                // Null operands are skipped here, as in CollectUsedTypes; the property-path branch
                // above never sees null because the is-pattern fails on null.
                if (operand != null)
                {
                    TargetSiteDictionaryHelper.AddTargetSiteRangeDistinct(dict, operand.CollectUsedProperties(entityTypes, entityManager));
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
        protected internal override List<CombinedEntityPropertyInfo> GetCombinedEntityPropertyInfos(List<EntityType> entityTypes, IModel model)
        {
            List<CombinedEntityPropertyInfo> combinedEntityPropertyInfos = new List<CombinedEntityPropertyInfo>();
            foreach (Expression operand in Operands)
            {
                // Results from all operands are combined into one list with AddRangeDistinct.
                combinedEntityPropertyInfos.AddRangeDistinct(operand.GetCombinedEntityPropertyInfos(entityTypes, model));
            }
            return combinedEntityPropertyInfos;
        }
        /// <summary>
        /// Оптимизация выражения
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Expression Optimize(EntityTypeContext context)
        {
            // Copy is the subclass factory, so the optimized result keeps the concrete operator
            // type, with the operand count and order unchanged.
            return Copy(OperandList.Select(it => it.Optimize(context)).ToArray());
        }
        /// <summary>
        /// Вызов парсера
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="visitor"></param>
        /// <returns></returns>
        public override T Accept<T>(IVisitor<T> visitor)
        {
            // Generic visitor entry for multi-operations; the subclasses shown override it to
            // reach their own Visit overloads.
            return visitor.Visit(this);
        }
    }
}
