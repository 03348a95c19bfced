/*
 * Groups its operands into a plain list instead of combining them with an arithmetic or logical
 * operator. Typing and Optimize are inherited from the base, so the type is a list of the first
 * operand's type and optimization rebuilds a MultyListExpression. For display, the operands appear
 * inside braces separated by commas. There is no SQL form: reading SqlOpCode throws.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Expressions;
using System;
using System.Linq;
using System.Text;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions
{
    /// <summary>
    /// Выражения:
    /// Формируем список
    /// </summary>
    [LocalizedDisplayName("ExpressionName_MultyList")]
    [LocalizedDescription("ExpressionDescription_MultyList", true)]
    public class MultyListExpression : MultyExpression
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="operands"></param>
        public MultyListExpression(params Expression[] operands)
            : base(operands)
        {
        }

        /// <summary>
        /// Отображаемый код операции
        /// </summary>
        public static string DisplayOperationCode
        {
            // Localized name of the list operation; unlike the other multi-operations,
            // DisplayOpCode here does not return this value.
            get { return Resources.Expressions_List; }
        }

        /// <summary>
        /// Системный код операции
        /// </summary>
        public static string OperationCode
        {
            // Code written first by the inherited ToString, e.g. MultyList( a, b ); unlike the AND
            // and ADD codes it has no Op suffix.
            get { return "MultyList"; }
        }

        /// <summary>
        /// Системный код операции
        /// </summary>
        public override string SystemOpCode
        {
            get { return OperationCode; }
        }

        /// <summary>
        /// Отображаемый код операции
        /// </summary>
        protected internal override string DisplayOpCode
        {
            // Separator between list items in GetDisplayString; it already carries its own
            // spacing, so it is appended exactly as it is.
            get { return ", "; }
        }


        /// <summary>
        /// Sql-код операции
        /// </summary>
        protected internal override string SqlOpCode
        {
            get
            {
                // Lists have no SQL operator, so any read of SqlOpCode raises
                // InvalidOperationException.
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Клонирование
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Each item is cloned into the new list instead of the existing item objects being
            // shared.
            return new MultyListExpression(OperandList.Select(operand => (Expression)operand.Clone()).ToArray());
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
            StringBuilder stringBuilder = new StringBuilder();
            // Items are wrapped in braces and the separator is appended verbatim. A list of x and
            // y shows as {x, y}, an empty list as {}, and a nested operation keeps its
            // parentheses, as in {x, ( y + z )}.
            stringBuilder.Append("{");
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
                    stringBuilder.AppendFormat("{0}", DisplayOpCode);
                }
            }
            stringBuilder.Append("}");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Вызов парсера
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="visitor"></param>
        /// <returns></returns>
        public override T Accept<T>(IVisitor<T> visitor)
        {
            // Dispatches to the visitor's MultyListExpression overload.
            return visitor.Visit(this);
        }

        /// <summary>
        /// Копирование
        /// </summary>
        /// <returns></returns>
        public override Expression Copy(params Expression[] args) { return new MultyListExpression(args); }
    }
}
