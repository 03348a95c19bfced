using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Core.Expressions;
using Dalritor.Core.Helpers;
using System.Data.Entity.Core.EntityClient;
using System.Linq;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.Extensions;


namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions
{
    /// <summary>
    /// Выражения: 
    /// Сложение
    /// </summary>
    [LocalizedDisplayName("ExpressionName_MultyAdd")]
    [LocalizedDescription("ExpressionDescription_MultyAdd", true)]
    public class MultyAddExpression : MultyExpression
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="operands"></param>
        public MultyAddExpression(params Expression[] operands)
            : base(operands)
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
            // The sum is always typed as the model's number type, regardless of operand types.
            return ExpressionType.GetNumberType(typeContext.Model);
        }

        /// <summary>
        /// Тип операндов
        /// </summary>
        /// <param name="i"></param>
        /// <param name="typeContext"></param>
        /// <returns></returns>
        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            // Every operand position expects a number, whatever its index.
            return ExpressionType.GetNumberType(typeContext.Model);
        }

        /// <summary>
        /// Отображаемый код операции
        /// </summary>
        public static string DisplayOperationCode
        {
            // The display symbol "+" is shared with string concatenation, so display text alone
            // does not tell the two apart. The system code does.
            get { return "+"; }
        }

        /// <summary>
        /// Системный код операции
        /// </summary>
        public static string OperationCode
        {
            get { return "MultyAddOp"; }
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
                // The operands are joined with SQL "+" when the expression is translated to SQL.
                return "+";
            }
        }

        /// <summary>
        /// Клонирование
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Each operand is deep-cloned, so the clone shares no subtrees with this expression.
            return new MultyAddExpression(OperandList.Select(operand => (Expression)operand.Clone()).ToArray());
        }

        /// <summary>
        /// Конвертирует в строку
        /// </summary>
        /// <returns></returns>
        public MultyConcatStringExpression ToStringExpression()
        {
            // This builds a concatenation over clones of the same operands in the same order. The
            // original sum is left unchanged.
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
        public override Expression Copy(params Expression[] args) { return new MultyAddExpression(args); }
    }
}
