using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Core.Expressions;
using System;
using System.Data.Entity.Core.EntityClient;
using System.Linq;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions
{
    /// <summary>
    /// Выражения: 
    /// Сложение строк
    /// </summary>
    [LocalizedDisplayName("ExpressionName_MultyConcatString")]
    [LocalizedDescription("ExpressionDescription_MultyConcatString", true)]
    public class MultyConcatStringExpression : MultyExpression
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="operands"></param>
        public MultyConcatStringExpression(params Expression[] operands)
            : base(operands)
        {
        }

        /// <summary>
        /// Отображаемый код операции
        /// </summary>
        public static string DisplayOperationCode
        {
            // The display symbol matches MultyAddExpression, and only the system code
            // distinguishes concatenation from numeric addition.
            get { return "+"; }
        }

        /// <summary>
        /// Системный код операции
        /// </summary>
        public static string OperationCode
        {
            get { return "MultyConcatStringOp"; }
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
            get { return DisplayOperationCode; }
        }

        /// <summary>
        /// Sql-код операции
        /// </summary>
        protected internal override string SqlOpCode
        {
            get
            {
                // No SQL operator is defined for concatenation. Any caller that asks for one gets
                // an InvalidOperationException, so this node must not reach a code path that reads
                // SqlOpCode.
                throw new InvalidOperationException();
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
            // The result is always the model's string type. No operand type is declared here, so
            // the base behaviour applies.
            return ExpressionType.GetStringType(typeContext.Model);
        }

        /// <summary>
        /// Клонирование
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Each operand is deep-cloned, so the clone shares no subtrees with this expression.
            return new MultyConcatStringExpression(OperandList.Select(operand => (Expression)operand.Clone()).ToArray());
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
        public override Expression Copy(params Expression[] args) { return new MultyConcatStringExpression(args); }
    }
}
