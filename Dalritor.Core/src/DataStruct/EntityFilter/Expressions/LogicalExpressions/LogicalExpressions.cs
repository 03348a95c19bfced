/*
 * Defines the conditional and logical expression nodes of the entity filter language: If, Not,
 * Switch, SwitchSearch and the Case items that the switches list. Each function node keeps its
 * operands in the inherited Arguments and reads them through named properties at fixed slots,
 * while Not uses the Value1 operand of OperationExpression. Result types are inferred from the
 * branches: the first case or the then branch wins, then the default or else branch, then the base
 * class. If and Not fold a constant boolean condition in Optimize, and each node's Clone, Copy and
 * Accept rebuild it or dispatch on its concrete type.
 */
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;
using Dalritor.Common.Resource;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions
{
    /// <summary>
    /// Вычисление значения.
    /// </summary>
    [LocalizedDisplayName("ExpressionName_SwitchSearch")]
    [LocalizedDescription("ExpressionDescription_SwitchSearch", true)]
    public class SwitchSearchFunction : FunctionExpression
    {
        #region .ctor
        /// <summary>
        /// Cases goes to slot 0 and must be a MultyListExpression for the Cases property to be
        /// non-null; defaultResult goes to slot 1.
        /// </summary>
        public SwitchSearchFunction(Expression cases, Expression defaultResult)
            : this(new[] { cases, defaultResult })
        {

        }

        public SwitchSearchFunction(params Expression[] arguments)
            : base(arguments)
        {

        }
        #endregion

        #region GetReturnType
        /// <summary>
        /// Takes the type of the first listed case, falling back to DefaultResult's type and then
        /// to the base result when those are null; for a CaseFunction item, that is the type of its
        /// Result. If slot 0 is not a MultyListExpression, Cases is null and reading Operands
        /// throws NullReferenceException.
        /// </summary>
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            var caseResult = Cases.Operands.FirstOrDefault()?.GetExpressionType(typeContext, entityManager);
            return caseResult ?? DefaultResult?.GetExpressionType(typeContext, entityManager) ?? base.GetExpressionType(typeContext, entityManager);
        }
        #endregion

        #region Свойства
        /// <summary>
        /// Список вариантов.
        /// </summary>
        public MultyListExpression Cases
        {
            get
            {
                // The as cast yields null rather than throwing when slot 0 holds another
                // expression type.
                return Arguments[0] as MultyListExpression;
            }
        }

        /// <summary>
        /// Результат по умолчанию.
        /// </summary>
        public Expression DefaultResult
        {
            get
            {
                return Arguments[1];
            }
        }

        /// <summary>
        /// Количество параметров операции.
        /// </summary>
        protected override int ArgumentsCount
        {
            get
            {
                // Fixed at two: the case list and the default result.
                return 2;
            }
        }

        /// <summary>
        /// Код операции.
        /// </summary>
        public static string OperationCode
        {
            get { return "SwitchSearch"; }
        }

        /// <summary>
        /// Код операции для вывода.
        /// </summary>
        public static string DisplayOperationCode
        {
            get
            {
                return Dalritor.Common.Resource.Properties.Resources.Expressions_SwitchSearch;
            }
        }
        #endregion

        public override object Clone()
        {
            return new SwitchSearchFunction(this.CloneArguments());
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new SwitchSearchFunction(args);
        }
    }

    /// <summary>
    /// Элемент для перечисления вариантов для SwitchSearch.
    /// </summary>
    public class CaseFunction : FunctionExpression
    {
        #region .ctor
        /// <summary>
        /// A case pairs a list of option values in slot 0 with the result expression in slot 1.
        /// </summary>
        public CaseFunction(Expression options, Expression result)
            : this(new[] { options, result })
        {

        }

        public CaseFunction(params Expression[] arguments)
            : base(arguments)
        {

        }
        #endregion

        #region GetReturnType
        /// <summary>
        /// A case's type is its result's type, and SwitchSearch and Switch pick this up from their
        /// first case.
        /// </summary>
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return Result.GetExpressionType(typeContext, entityManager);
        }
        #endregion

        protected override int ArgumentsCount
        {
            get
            {
                return 2;
            }
        }

        public MultyListExpression Options
        {
            get
            {
                return Arguments[0] as MultyListExpression;
            }
        }

        /// <summary>
        /// First option of the list, or Expression.Empty when slot 0 is not a list or the list has
        /// no operands; this property returns no other options.
        /// </summary>
        public Expression Option
        {
            get
            {
                return Options?.Operands.FirstOrDefault() ?? Expression.Empty;
            }
        }

        public Expression Result
        {
            get
            {
                return Arguments[1];
            }
        }

        /// <summary>
        /// Кодовая строка
        /// </summary>
        public static string OperationCode
        {
            get { return "Case"; }
        }

        /// <summary>
        /// Кодовая строка для вывода
        /// </summary>
        public static string DisplayOperationCode 
        {
            get { return Dalritor.Common.Resource.Properties.Resources.Expressions_Case; }
        }

        public override object Clone()
        {
            // The first argument is cloned as it is, whether or not it is a list.
            return new CaseFunction((Expression)Arguments[0].Clone(), (Expression)Result.Clone());
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new CaseFunction(args);
        }
    }

    /// <summary>
    /// Вычисление значения.
    /// </summary>
    [LocalizedDisplayName("ExpressionName_If")]
    [LocalizedDescription("ExpressionDescription_If", true)]
    [LocalizedDescriptionList("ExpressionArg_If_1", "ExpressionArg_If_2", "ExpressionArg_If_3")]
    public class IfFunction : FunctionExpression
    {
        #region .ctor
        /// <summary>
        /// Condition goes to slot 0, the then branch to slot 1 and the else branch to slot 2.
        /// </summary>
        public IfFunction(Expression condtion, Expression thenExpression, Expression elseExpression)
            : this(new[] { condtion, thenExpression, elseExpression })
        {

        }

        public IfFunction(params Expression[] arguments)
            : base(arguments)
        {

        }
        #endregion

        #region Свойства
        public Expression Condition
        {
            get
            {
                return Arguments[0];
            }
        }

        public Expression ThenExpression
        {
            get
            {
                return Arguments[1];
            }
        }

        public Expression ElseExpression
        {
            get
            {
                return Arguments[2];
            }
        }
        #endregion

        #region Код операции
        /// <summary>
        /// Код операции.
        /// </summary>
        public static string OperationCode
        {
            get { return "IfThenElse"; }
        }

        /// <summary>
        /// Код операции для вывода.
        /// </summary>
        public static string DisplayOperationCode
        {
            get
            {
                return Dalritor.Common.Resource.Properties.Resources.Expressions_IfThenElse;
            }
        }
        #endregion

        #region GetReturnType
        /// <summary>
        /// Prefers the then branch's type; it falls back to the else branch's type and then to the
        /// base class's whenever the preceding one yields null.
        /// </summary>
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            var thenResult = ThenExpression?.GetExpressionType(typeContext, entityManager);
            return thenResult ?? ElseExpression?.GetExpressionType(typeContext, entityManager) ?? base.GetExpressionType(typeContext, entityManager);
        }

        /// <summary>
        /// Only the condition is required to be boolean; the base class resolves the branch slots.
        /// </summary>
        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            switch (i)
            {
                case 0:
                    return ExpressionType.GetBooleanType(typeContext.Model);
                default:
                    return base.GetParameterExpressionType(i, typeContext);
            }
        }
        #endregion

        #region Реализация
        public override object Clone()
        {
            return new IfFunction(CloneArguments());
        }

        /// <summary>
        /// Количество параметров операции.
        /// </summary>
        protected override int ArgumentsCount
        {
            get
            {
                return 3;
            }
        }

        /// <summary>
        /// Оптимизация.
        /// </summary>
        public override Expression Optimize(EntityTypeContext context)
        {
            // When the condition is a constant boolean, the whole If collapses to one branch:
            // If(true, a, b) returns a itself, neither copied nor further optimized. A non-boolean
            // constant or a non-constant condition goes to the base optimizer.
            var constCondition = this.Condition as ConstantExpression;
            if (constCondition?.Value is bool)
            {
                if ((bool)constCondition.Value)
                {
                    return ThenExpression;
                }
                else
                {
                    return ElseExpression;
                }
            }
            return base.Optimize(context);
        }

        /// <summary>
        /// Flattens a chain of nested If nodes into (condition, result) pairs, one per leaf branch.
        /// A branch that is not an If contributes (Expression.Empty, branch); each pair from the
        /// then side is prefixed with And(Condition, ...) and each from the else side with
        /// And(Not(Condition), ...). For If(a, x, If(b, y, z)) the pairs are (And(a, Empty), x),
        /// (And(Not(a), And(b, Empty)), y) and (And(Not(a), And(Not(b), Empty)), z).
        /// </summary>
        private IEnumerable<Tuple<Expression, Expression>> OptimizeIf()
        {
            var result = new List<Tuple<Expression, Expression>>();

            var thenOpt = (this.ThenExpression as IfFunction)?.OptimizeIf();
            if (thenOpt == null)
            {
                thenOpt = new[] { new Tuple<Expression, Expression>(Expression.Empty, this.ThenExpression) };
            }

            var elseOpt = (this.ElseExpression as IfFunction)?.OptimizeIf();
            if (elseOpt == null)
            {
                elseOpt = new[] { new Tuple<Expression, Expression>(Expression.Empty, this.ElseExpression) };
            }

            // Then-side pairs are added before else-side pairs, so the list keeps the leaf
            // branches in left-to-right order.
            result.AddRange(thenOpt.Select(tuple => new Tuple<Expression, Expression>(Expression.And(Condition, tuple.Item1), tuple.Item2)));
            result.AddRange(elseOpt.Select(tuple => new Tuple<Expression, Expression>(Expression.And(Expression.Not(Condition), tuple.Item1), tuple.Item2)));

            return result;
        }
        #endregion

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new IfFunction(args);
        }
    }

    /// <summary>
    /// Logical negation of a single boolean operand, stored as Value1 with Expression.Empty in the
    /// second operand slot.
    /// </summary>
    [LocalizedDisplayName("ExpressionName_Not")]
    [LocalizedDescription("ExpressionDescription_Not", true)]
    public class NotOpExpression : OperationExpression
    {
		#region .ctor
        internal NotOpExpression() 
		{
			
		}

        public NotOpExpression(Expression value1)
            : base(value1, Expression.Empty)
        {

        }

        /// <summary>
        /// Used by Copy: only values[0] is kept and any further values are ignored, so an empty
        /// array throws IndexOutOfRangeException.
        /// </summary>
        private NotOpExpression(params Expression[] values) : this(values[0])
        {

        }

        /// <summary>
        /// Accepts a second operand to fit binary-operation signatures but discards it, keeping
        /// Expression.Empty in that slot.
        /// </summary>
        public NotOpExpression(Expression value1, Expression value2)
            : this(value1)
        {

        }
        #endregion

        #region Свойства
        #region GetReturnType
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return ExpressionType.GetBooleanType(typeContext.Model);
        }

        /// <summary>
        /// Every index reports the boolean type, including the second slot.
        /// </summary>
        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            return ExpressionType.GetBooleanType(typeContext.Model);
        }
        #endregion

        #region Код операции
        /// <summary>
        /// Код операции.
        /// </summary>
        public static string OperationCode
        {
            get { return "not"; }
        }

        /// <summary>
        /// Код операции для вывода.
        /// </summary>
        public static string DisplayOperationCode
        {
            get
            {
                return Dalritor.Common.Resource.Properties.Resources.Expressions_Not;
            }
        }
        #endregion
        #endregion

        public override object Clone()
        {
            return new NotOpExpression((Expression)Value1.Clone());
        }

        /// <summary>
        /// Throws FormatException on every call; the GetDisplayString override produces the display
        /// text instead and reads the static DisplayOperationCode directly.
        /// </summary>
        protected override string GetDisplayOperationCode()
        {
            throw new FormatException(String.Format("Неверное использование метода для типа {0}", GetType().Name));
        }

        public override string ToString()
        {
            string value1ToString = Value1.ToString();
            // Nested operations are wrapped in parentheses so that the negation applies to the
            // whole operand: operand text T becomes "not ( T )".
            if (Value1 is OperationExpression)
            {
                value1ToString = "( " + value1ToString + " )";
            }
            return OperationCode + " " + value1ToString;
        }

        /// <summary>
        /// Same layout as ToString, but uses the localized display code and the operand's own
        /// display string.
        /// </summary>
        public override string GetDisplayString(EntityTypeContext entityTypes, IEntityManager entityManager, IExpressionConverter expressionConverter, IEntityIconTable entityIconTable)
        {
            string value1str = Value1.GetDisplayString(entityTypes, entityManager, expressionConverter, entityIconTable);
            if (Value1 is OperationExpression)
            {
                value1str = String.Format("( {0} )", value1str);
            }
            return String.Format("{0} {1}", DisplayOperationCode, value1str);
        }

        /// <summary>
        /// Folds a constant boolean operand into a new constant, so not true gives a false constant
        /// and not false a true one; anything else goes to the base optimizer.
        /// </summary>
        public override Expression Optimize(EntityTypeContext context)
        {
            if ((Value1 as ConstantExpression)?.Value is bool)
            {
                if ((bool)((ConstantExpression)Value1).Value) 
                {
                    return new ConstantExpression(false);
                }
                else
                {
                    return new ConstantExpression(true);
                }
            }
            return base.Optimize(context);
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new NotOpExpression(args);
        }
    }

    /// <summary>
    /// Вычисление значения.
    /// </summary>
    [LocalizedDisplayName("ExpressionName_Switch")]
    [LocalizedDescription("ExpressionDescription_Switch", true)]
    public class SwitchFunction : FunctionExpression
    {
        #region .ctor
        public SwitchFunction()
            :base(Array.Empty<Expression>())
        {

        }

        /// <summary>
        /// Value is the expression being switched on in slot 0, cases is the list of case items in
        /// slot 1, and defaultResult is the fallback in slot 2.
        /// </summary>
        public SwitchFunction(Expression value, Expression cases, Expression defaultResult)
            : this(new[] { value, cases, defaultResult })
        {

        }

        public SwitchFunction(params Expression[] arguments)
            : base(arguments)
        {

        }
        #endregion

        #region GetReturnType
        /// <summary>
        /// Uses the same inference as SwitchSearch: the first case's type, then DefaultResult's,
        /// then the base result. Cases must be a list, or reading Operands throws
        /// NullReferenceException.
        /// </summary>
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            var caseResult = Cases.Operands.FirstOrDefault()?.GetExpressionType(typeContext, entityManager);
            return caseResult ?? DefaultResult?.GetExpressionType(typeContext, entityManager) ?? base.GetExpressionType(typeContext, entityManager);
        }
        #endregion

        #region Свойства
        public Expression Value
        {
            get
            {
                return Arguments[0];
            }
        }

        /// <summary>
        /// Список вариантов.
        /// </summary>
        public MultyListExpression Cases
        {
            get
            {
                // This is slot 1 here, not slot 0 as in SwitchSearch, because slot 0 holds Value.
                return Arguments[1] as MultyListExpression;
            }
        }

        /// <summary>
        /// Результат по умолчанию.
        /// </summary>
        public Expression DefaultResult
        {
            get
            {
                return Arguments[2];
            }
        }

        /// <summary>
        /// Код операции.
        /// </summary>
        public static string OperationCode
        {
            get { return "Switch"; }
        }

        /// <summary>
        /// Код операции для вывода.
        /// </summary>
        public static string DisplayOperationCode
        {
            get
            {
                return Dalritor.Common.Resource.Properties.Resources.Expressions_Switch;
            }
        }
        #endregion

        public override object Clone()
        {
            // Clones each of the three slots separately. Cases.Clone needs slot 1 to be a
            // MultyListExpression; otherwise Cases is null and the call throws
            // NullReferenceException.
            return new SwitchFunction((Expression)Value.Clone(), (Expression)Cases.Clone(), (Expression)DefaultResult.Clone());
        }

        /// <summary>
        /// Количество параметров операции.
        /// </summary>
        protected override int ArgumentsCount
        {
            get
            {
                return 3;
            }
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            // Passes the array through unchanged, so the caller supplies the value, the cases and
            // the default in slot order.
            return new SwitchFunction(args);
        }
    }
}
