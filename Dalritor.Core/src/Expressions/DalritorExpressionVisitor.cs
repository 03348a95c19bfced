/*
 * Converts the parse tree from the ANTLR expression parser into a tree of Expression nodes from
 * the entity filter namespaces. Each override handles one grammar rule or labelled alternative: it
 * visits the child contexts it needs through Visit, which dispatches back into these overrides,
 * wraps the results in one node and copies the rule's start and stop token coordinates into that
 * node's Position. Precedence rules holding a single operand return it unchanged, so only real
 * operators add nodes. Out-of-range integer and dotted date literals and a literal zero divisor go
 * to the error callback and become Expression.Empty, while other malformed literals throw from the
 * .NET parsers. The callback is the visitor's only state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Antlr4.Runtime;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions.Wrappers;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.FileExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.Extensions;
using Dalritor.DataStruct.Durations;

namespace Dalritor.Core.Expressions
{
    /// <summary>
    /// Класс, обходящий узлы AST дерева
    /// </summary>
    public class DalritorExpressionVisitor : DalritorExpressionBaseVisitor<Expression>
    {
        #region constructor

        /// <summary>
        /// Конструктор класса DalritorExpressionVisitor
        /// </summary>
        /// <param name="errorHandler">Обработчик ошибок компиляции выражений</param>
        public DalritorExpressionVisitor(Action<ExpressionError> errorHandler)
        {
            // The callback may be null: every report goes through a null-conditional invoke, so
            // with no handler a rejected constant is still replaced by the empty marker but nobody
            // is told about it.
            _errorHandler = errorHandler;
        }

        #endregion

        #region field

        /// <summary>
        /// Receives the semantic errors found while building nodes; it is called once per rejected
        /// literal, and the visit carries on with an empty node in place of that literal.
        /// </summary>
        private readonly Action<ExpressionError> _errorHandler;

        #endregion

        /// <summary>
        /// Возвращаемый по умолчанию результат обработки входного узла
        /// </summary>
        protected override Expression DefaultResult => Expression.Empty;

        #region visitor

        /// <summary>
        /// Определение имени свойства сущности
        /// </summary>
        /// <param name="context">Контекст правила, соответствующего объявлению пути к свойству, передаваемому в выражение</param>
        /// <returns>Имя свойства без квадратных скобок</returns>
        private string GetPropertyName(DalritorExpression.PropertyNameContext context)
        {
            // Prefers the plain SYSTEM_STRING token; only when it is absent is the bracketed
            // ENCODED_SYSTEM_STRING used, with every '[' and ']' removed, so [Order Date] becomes
            // Order Date. A null context, or one with neither token, yields null, which
            // string.Join in the path builders writes as an empty segment.
            return context?.SYSTEM_STRING()?.GetText() ?? context?.ENCODED_SYSTEM_STRING()?.GetText().Replace("[", "").Replace("]", "");
        }

        /// <summary>
        /// Разрешение имени типа сущности
        /// </summary>
        /// <param name="context">Контекст правила, содержащий в себе информацию о типе сущности</param>
        /// <returns>Имя типа смущности, передаваемого в выражение</returns>
        private string GetEntityTypeName(DalritorExpression.EntityTypeNameContext context)
        {
            // Same token preference and bracket stripping as GetPropertyName, but with no null
            // guard on the context or on the encoded token, so one of the two tokens has to be
            // present.
            return context.SYSTEM_STRING()?.GetText() ??
                   context.ENCODED_SYSTEM_STRING().GetText().Replace("[", "").Replace("]", "");
        }

        /// <summary>
        /// Builds a Position from the first and last tokens of the rule. ANTLR counts lines from 1
        /// and columns from 0, and End holds the column where the last token starts, not where it
        /// ends: for a + bc starting at column 0, End.Char is 4.
        /// </summary>
        private static DataStruct.EntityFilter.Position SetPosition(ParserRuleContext context)
        {
            var position = new DataStruct.EntityFilter.Position()
            {
                Start = new DataStruct.EntityFilter.Point()
                {
                    Char = context.Start.Column,
                    Line = context.Start.Line
                },
                End = new DataStruct.EntityFilter.Point()
                {
                    Char = context.Stop.Column,
                    Line = context.Stop.Line
                }
            };

            return position;
        }

        #region overrides

        /// <summary>
        /// Обработка блока conditional_expression
        /// </summary>
        /// <param name="context">Информация о выражении оператора ?: (условного оператора) в соответствующем узле AST слоя языка выражений</param>
        /// <returns>Одно из следующих значений:<para />
        /// * null_coalescing_expression, если отсутствует значение для ветвления ifExpr и elseEpr; <para />
        /// * IfFunction, в противном случае</returns>
        public override Expression VisitConditional_expression(DalritorExpression.Conditional_expressionContext context)
        {
            // Only when both branches were parsed does the rule become an IfFunction; with just
            // the leading part it collapses to that part. The condition is the
            // null_coalescing_expression, so in a ?? b ? x : y the result of the ?? expression is
            // what gets tested.
            if (context.ifExpr != null && context.elseEpr != null)
            {
                // Argument order is condition, then-value, else-value, and the node spans the
                // whole ?: rule.
                return new IfFunction(Visit(context.null_coalescing_expression()), Visit(context.ifExpr), Visit(context.elseEpr))
                {
                    Position = SetPosition(context)
                };
            }

            return Visit(context.null_coalescing_expression());
        }

        /// <summary>
        /// Обработка блока null_coalescing_expression (бинарный оператор ??)
        /// </summary>
        /// <param name="context">Информация о выражении оператора ?? в соответствующем узле AST слоя языка выражений</param>
        /// <returns>Одно из следующих значений:<para />
        /// * conditional_or_expression, если в выражении отсутствует бинарный оператор (??); <para />
        /// * NullCoalescingFunction, в противном случае</returns>
        public override Expression VisitNull_coalescing_expression(DalritorExpression.Null_coalescing_expressionContext context)
        {
            // The rule nests itself on the right, so through this recursive Visit a ?? b ?? c
            // becomes NullCoalescing(a, NullCoalescing(b, c)); without a nested part the left
            // operand is passed up as is.
            if (context.null_coalescing_expression() != null)
            {
                return new NullCoalescingFunction(Visit(context.conditional_or_expression()), Visit(context.null_coalescing_expression()))
                {
                    Position = SetPosition(context)
                };
            }

            return Visit(context.conditional_or_expression());
        }

        /// <summary>
        /// Обработка блока conditional_or_expression (бинарный оператор ||)
        /// </summary>
        /// <param name="context">Информация о выражении оператора || в соответствующем узле AST слоя языка выражений</param>
        /// <returns>Одно из следующих значений:<para />
        /// * DefaultResult, если в выражении отсутствует блок conditional_and_expression или его длина равняется 0; <para />
        /// * Visit conditional_and_expression, если длина блока conditional_and_expression равняется 1; <para />
        /// * OrOpExpression, если длина блока conditional_and_expression равняется 2; <para />
        /// * Цепочка OrOpExpression при длине conditional_and_expression больше 2-х</returns>
        public override Expression VisitConditional_or_expression(DalritorExpression.Conditional_or_expressionContext context)
        {
            // With no operands at all, the empty marker is returned instead of an OR node.
            if (context.conditional_and_expression() == null || context.conditional_and_expression().Length == 0)
            {
                return DefaultResult;
            }

            // A single operand means no || was written, so the operand is passed up unchanged and
            // no node is added.
            if (context.conditional_and_expression().Length == 1)
            {
                return Visit(context.conditional_and_expression()[0]);
            }

            // Two operands give one OrOpExpression whose Position covers the whole rule.
            if (context.conditional_and_expression().Length == 2)
            {
                return new OrOpExpression(Visit(context.conditional_and_expression()[0]), Visit(context.conditional_and_expression()[1]))
                {
                    Position = SetPosition(context)
                };
            }

            // rightPart holds the chain built so far; starting from Expression.Empty makes the
            // first pass, which handles the last operand, take the plain Visit branch.
            Expression rightPart = Expression.Empty;
            // Walks the operands from last to first so the chain nests to the right: for a || b ||
            // c || d it yields Or(a, Or(b, Or(c, d))), the outermost node being built on the final
            // pass.
            for (var i = context.conditional_and_expression().Length - 1; i >= 0; --i)
            {
                Expression expr;
                // An EmptyExpression in rightPart is read as nothing built yet, so that operand is
                // visited on its own.
                if (!(rightPart is EmptyExpression))
                {
                    expr = new OrOpExpression(
                        Visit(context.conditional_and_expression()[i]), rightPart)
                    {
                        // In chains of three or more operands, each node takes the Position of its
                        // own left operand rather than the whole rule, so the outermost node spans
                        // only the first operand; the two-operand case above uses the rule's
                        // Position.
                        Position = SetPosition(context.conditional_and_expression()[i])
                    };
                }
                else
                {
                    expr = Visit(context.conditional_and_expression()[i]);
                }

                rightPart = expr;
            }

            return rightPart;
        }

        /// <summary>
        /// Обработка блока conditional_and_expression (бинарный оператор &&)
        /// </summary>
        /// <param name="context">Информация о выражении оператора && в соответствующем узле AST слоя языка выражений</param>
        /// <returns>Одно из следующих значений:<para />
        /// * DefaultResult, если в выражении отсутствует блок equality_expression или его длина равняется 0; <para />
        /// * Visit equality_expression, если длина блока equality_expression равняется 1; <para />
        /// * AndOpExpression, если длина блока equality_expression равняется 2; <para />
        /// * Цепочка AndOpExpression при длине equality_expression больше 2-х</returns>
        public override Expression VisitConditional_and_expression(DalritorExpression.Conditional_and_expressionContext context)
        {
            // Mirrors the || rule one precedence step lower: the operands are equality
            // expressions, and the same empty, single, pair and chain cases apply.
            if (context.equality_expression() == null || context.equality_expression().Length == 0)
            {
                return DefaultResult;
            }

            if (context.equality_expression().Length == 1)
            {
                return Visit(context.equality_expression()[0]);
            }

            if (context.equality_expression().Length == 2)
            {
                return new AndOpExpression(Visit(context.equality_expression()[0]), Visit(context.equality_expression()[1]))
                {
                    Position = SetPosition(context)
                };
            }

            Expression rightPart = Expression.Empty;
            // Right-nested like the || chain: a && b && c becomes And(a, And(b, c)).
            for (var i = context.equality_expression().Length - 1; i >= 0; --i)
            {
                Expression expr;
                if (!(rightPart is EmptyExpression))
                {
                    expr = new AndOpExpression(Visit(context.equality_expression()[i]), rightPart)
                    {
                        // As with ||, chain nodes are positioned at their left operand rather than
                        // at the whole rule.
                        Position = SetPosition(context.equality_expression()[i])
                    };
                }
                else
                {
                    expr = Visit(context.equality_expression()[i]);
                }

                rightPart = expr;
            }

            return rightPart;
        }

        /// <summary>
        /// Обработка блока equality_expression (операторы равенства [==, !=])
        /// </summary>
        /// <param name="context">Информация о выражении операторов равенства в соответствующем узле AST слоя языка выражений</param>
        /// <returns>Одно из следующих значений:<para />
        /// * EqualOpExpression, если присутствует знак равенства "==";<para />
        /// * NotEqualOpExpression, если присутствует знак неравенства "!=";<para />
        /// * Visit (left), когда отсутствует оператор равенства</returns>
        public override Expression VisitEquality_expression(DalritorExpression.Equality_expressionContext context)
        {
            // With no right operand the rule only carries a lower-precedence expression, which is
            // returned as is.
            if (context.right == null)
            {
                return Visit(context.left);
            }

            // Only OP_EQ is tested; any other operator token in this rule falls through to
            // NotEqualOpExpression.
            if (context.op.Type == DalritorExpression.OP_EQ)
            {
                return new EqualOpExpression(Visit(context.left), Visit(context.right))
                {
                    Position = SetPosition(context)
                };
            }

            return new NotEqualOpExpression(Visit(context.left), Visit(context.right))
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Обработка блока relational_expression (операторы отношений [>, <, >=, <=])
        /// </summary>
        /// <param name="context">Информация о выражении операторов отношений в соответствующем узле AST слоя языка выражений</param>
        /// <returns>Одно из следующих значений:<para />
        /// * LessOpExpression, если присутствует знак "меньше"(<);<para />
        /// * LessOrEqualOpExpression, если присутствует знак "меньше или равно"(<=);<para />
        /// * MoreOpExpression, если присутствует знак "больше"(>);<para />
        /// * MoreOrEqualOpExpression, если присутствует знак "больше или равно"(>=);<para />
        /// * Visit (left), когда отсутствует оператор отношения</returns>
        public override Expression VisitRelational_expression(DalritorExpression.Relational_expressionContext context)
        {
            // No right operand means no comparison was written, so the left side is passed up
            // unchanged.
            if (context.right == null)
            {
                return Visit(context.left);
            }

            // Each of the four comparison tokens maps to its own node with the operands in source
            // order, so a < b becomes LessOp(a, b) and a >= b becomes MoreOrEqualOp(a, b).
            switch (context.op.Type)
            {
                case DalritorExpression.OP_LT:
                    return new LessOpExpression(Visit(context.left), Visit(context.right))
                    {
                        Position = SetPosition(context)
                    };
                case DalritorExpression.OP_LE:
                    return new LessOrEqualOpExpression(Visit(context.left), Visit(context.right))
                    {
                        Position = SetPosition(context)
                    };
                case DalritorExpression.OP_GT:
                    return new MoreOpExpression(Visit(context.left), Visit(context.right))
                    {
                        Position = SetPosition(context)
                    };
                case DalritorExpression.OP_GE:
                    return new MoreOrEqualOpExpression(Visit(context.left), Visit(context.right))
                    {
                        Position = SetPosition(context)
                    };
                default:
                    // An unrecognised operator token is handed to the base implementation instead
                    // of producing a comparison node.
                    return base.VisitRelational_expression(context);
            }
        }

        /// <summary>
        /// Обработка блока additive_expression (операторы сложения и вычитания [+, -])
        /// </summary>
        /// <param name="context">Информация о выражении операторов сложения и вычитания в соответствующем узле AST слоя языка выражений</param>
        /// <returns>Одно из следующих значений:<para />
        /// * AddOpExpression, если присутствует знак добавления операции "+";<para />
        /// * SubOpExpression, если присутствует знак вычитания операции "-";<para />
        /// * Visit (exprs[0]), когда отсутствует оператор сложения или вычитания</returns>
        public override Expression VisitAdditive_expression(DalritorExpression.Additive_expressionContext context)
        {
            // Without operators the rule holds exactly one operand. With operators, _exprs has one
            // more entry than _op, and operator i joins operands i and i + 1.
            if (context._op.Count == 0)
            {
                return Visit(context._exprs[0]);
            }

            // res stays null only on the first pass (i = 0), so exprs[0], the first operand, is
            // visited exactly once. Every later pass uses the accumulated res as its left side.
            Expression res = null;
            // Operators are applied from the left: for a - b + c the tree is Add(Sub(a, b), c).
            // Every node in the chain gets the position of the whole rule.
            for (var i = 0; i < context._op.Count; ++i)
            {
                switch (context._op[i].Type)
                {
                    case DalritorExpression.CH_ADD:
                        res = new AddOpExpression(res ?? Visit(context._exprs[i]), Visit(context._exprs[i + 1]))
                        {
                            Position = SetPosition(context)
                        };
                        break;
                    case DalritorExpression.CH_SUB:
                        res = new SubOpExpression(res ?? Visit(context._exprs[i]), Visit(context._exprs[i + 1]))
                        {
                            Position = SetPosition(context)
                        };
                        break;
                }
            }

            return res;
        }

        /// <summary>
        /// Обработка блока multiplicative_expression (операторы умножения и деления)
        /// </summary>
        /// <param name="context">Информация о выражении операторов умножения и деления в соответствующем узле AST слоя языка выражений</param>
        /// <returns>Одно из следующих значений:<para />
        /// * MulOpExpression, если присутствует знак операции умножения "*";<para />
        /// * DivOpExpression, если присутствует знак операции деления "/";<para />
        /// * Visit (exprs[0]), когда отсутствует оператор умножения или деления</returns>
        public override Expression VisitMultiplicative_expression(DalritorExpression.Multiplicative_expressionContext context)
        {
            // Same shape as the additive rule: a lone operand is passed through, otherwise
            // operator i joins _exprs[i] and _exprs[i + 1].
            if (context._op.Count == 0)
            {
                return Visit(context._exprs[0]);
            }

            // Same left-to-right folding as the additive rule: for a * b / c the tree is
            // Div(Mul(a, b), c).
            Expression res = null;
            for (var i = 0; i < context._op.Count; ++i)
            {
                switch (context._op[i].Type)
                {
                    case DalritorExpression.CH_MUL:
                        res = new MulOpExpression(res ?? Visit(context._exprs[i]), Visit(context._exprs[i + 1]))
                        {
                            Position = SetPosition(context)
                        };
                        break;
                    case DalritorExpression.CH_DIV:
                        // The check looks only at the raw text of the divisor and fires only if
                        // that text parses as an int equal to 0: x / 0 and x / 00 are caught,
                        // while x / 0.0 or x / (1 - 1) fail int.TryParse and go on as ordinary
                        // divisions.
                        if (int.TryParse(context._exprs[i + 1]?.GetText(), out var rightPart) && rightPart == 0)
                        {
                            // The reported Position is that of the whole multiplicative rule, not
                            // just the divisor.
                            _errorHandler?.Invoke(new ExpressionError(
                                ExpressionErrorSource.Semantic,
                                "Деление на ноль недопустимо",
                                SetPosition(context),
                                ValidationResultLevel.Error));

                            // The whole multiplicative expression is discarded, including any
                            // nodes already built for operators to its left, and the empty marker
                            // is returned after the error is reported.
                            return DefaultResult;
                        }

                        res = new DivOpExpression(res ?? Visit(context._exprs[i]), Visit(context._exprs[i + 1]))
                        {
                            Position = SetPosition(context)
                        };
                        break;
                    case DalritorExpression.CH_MOD:
                        // The % operator builds MathModFunction, the same node the MathMod
                        // function form produces, with the accumulated left side as first
                        // argument.
                        res = new MathModFunction(res ?? Visit(context._exprs[i]), Visit(context._exprs[i + 1]))
                        {
                            Position = SetPosition(context)
                        };
                        break;
                }
            }

            return res;
        }

        /// <summary>
        /// Обработка блока string_relation_expression (операторы сравнения строк)
        /// </summary>
        /// <param name="context">Информация о выражении операторов сравнения строк в соответствующем узле AST слоя языка выражений</param>
        /// <returns>Одно из следующих значений:<para />
        /// * StringContainsIgnoreCaseExpression, если присутствует знак сравнения строк OP_OCCURS_IC, который ассоциируется с нечувствительными к регистру;<para />
        /// * StringIncludeExpression, если присутствует знак сравнения строк OP_OCCURS, который вхождение одной строки в другую;<para />
        /// * StringLikeExpression, если присутствует знак сравнения строк OP_LIKE;<para />
        /// * OktmoIncludesExpression, если присутствует знак сравнения строк OP_OKTMO_INCLUDES;<para />
        /// * Visit (left), когда отсутствует оператор сравнения</returns>
        public override Expression VisitString_relation_expression(DalritorExpression.String_relation_expressionContext context)
        {
            // No right operand means no string comparison was written, so the left side is
            // returned unchanged.
            if (context.right == null)
            {
                return Visit(context.left);
            }

            // Each string comparison token selects its own node with the left operand first; the
            // operand types are not checked here.
            switch (context.op.Type)
            {
                case DalritorExpression.OP_OCCURS_IC:
                    return new StringContainsIgnoreCaseExpression(Visit(context.left), Visit(context.right))
                    {
                        Position = SetPosition(context)
                    };
                case DalritorExpression.OP_OCCURS:
                    return new StringIncludeExpression(Visit(context.left), Visit(context.right))
                    {
                        Position = SetPosition(context)
                    };
                case DalritorExpression.OP_LIKE:
                    return new StringLikeExpression(Visit(context.left), Visit(context.right))
                    {
                        Position = SetPosition(context)
                    };
                case DalritorExpression.OP_OKTMO_INCLUDES:
                    return new OktmoIncludesExpression(Visit(context.left), Visit(context.right))
                    {
                        Position = SetPosition(context)
                    };
                default:
                    // An unrecognised operator token is handed to the base implementation.
                    return base.VisitString_relation_expression(context);
            }
        }
        #region unary

        /// <summary>
        /// The operand is itself a unary_expression, so repeated negations nest: two operators give
        /// Not(Not(x)).
        /// </summary>
        public override Expression VisitNotUnaryExpression(DalritorExpression.NotUnaryExpressionContext context)
        {
            return new NotOpExpression(Visit(context.unary_expression()))
            {
                Position = SetPosition(context)
            };
        }

        #endregion

        #region primary

        /// <summary>
        /// Turns an entity type reference into a node holding only the type name, its brackets
        /// already removed by GetEntityTypeName.
        /// </summary>
        public override Expression VisitAggregateTypeArgument(DalritorExpression.AggregateTypeArgumentContext context)
        {
            return new AggregateTypeArgumentExpression(GetEntityTypeName(context.entityTypeName()))
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Parentheses add no node: the inner expression's node comes back with its own Position,
        /// so the brackets are not part of any span.
        /// </summary>
        public override Expression VisitPrimaryExpressionExpression(DalritorExpression.PrimaryExpressionExpressionContext context)
        {
            return Visit(context.expression());
        }

        public override Expression VisitAggregatePropertyArgument(DalritorExpression.AggregatePropertyArgumentContext context)
        {
            // The root part is optional; when it is absent GetPropertyName returns null.
            var systemString = GetPropertyName(context.root);
            var type = GetEntityTypeName(context.type);
            var key = GetPropertyName(context.property);
            // Builds the text root:Type.key, where the root and its colon appear only when
            // IsNullOrEmpty reports false for the root name. For root Owner, type Person and key
            // Name the argument is Owner:Person.Name; without a root it is Person.Name.
            return new AggregatePropertyArgumentExpression($"{(!systemString.IsNullOrEmpty() ? systemString + ":" : "")}{type}.{key}")
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitBetweenOp(DalritorExpression.BetweenOpContext context)
        {
            // The constructor receives the lower bound, the upper bound and then the tested value,
            // so the value is the third argument; all three are visited in full.
            return new BetweenOpExpression(Visit(context.from), Visit(context.to), Visit(context.value))
            {
                Position = SetPosition(context)
            };
        }

        #endregion

        #region constants

        /// <summary>
        /// Константное выражение - значение енума.
        /// </summary>
        public override Expression VisitEnumConstant(DalritorExpression.EnumConstantContext context)
        {
            var assemblyQualifiedName = context.assemblyQualifiedName().GetText();
            // The numeric value is taken as written, and the type is looked up with Type.GetType,
            // which returns null instead of throwing when the assembly-qualified name cannot be
            // resolved, so the node may carry a null type. A value outside the int range makes
            // int.Parse throw.
            return new EnumConstantExpression(int.Parse(context.value.Text), Type.GetType(assemblyQualifiedName))
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Константное выражение - целое число
        /// </summary>
        /// <param name="context">Информация об объявлении константы целого числа</param>
        /// <returns>Если указанное значение::<para />
        /// * int32, то выражение встраивается в AST дерево в качестве объявления константного целого числа <para />
        /// * Не int32, выражение не встраивается в AST дерево (т.е. является недопустимым), возвращается Expression.Empty</returns>
        public override Expression VisitIntConst(DalritorExpression.IntConstContext context)
        {
            var val = context.INT().GetText();
            // int.TryParse rejects anything beyond the 32-bit range, e.g. 3000000000, which is
            // reported as a semantic error and becomes the empty marker rather than being widened
            // to a long.
            if (!int.TryParse(val, out var intVal))
            {
                _errorHandler?.Invoke(new ExpressionError(
                    ExpressionErrorSource.Semantic,
                    $"Для ConstantExpression указано некорректное 32-битное целочисленное значение: {val}",
                    SetPosition(context),
                    ValidationResultLevel.Error));
                return DefaultResult;
            }

            return new ConstantExpression(intVal)
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Константное выражение - дата
        /// </summary>
        /// <param name="context">Информация об объявлении константы даты</param>
        /// <returns>Если указаны значения всех параметров типа даты (год, месяц и т.д.), то выражение встраивается в AST дерево в качестве объявления константного значения даты и времени.<br/>
        /// Если указан хотя бы один невалидный параметр, выражение не встраивается в AST дерево (т.е. является недопустимым), возвращается Expression.Empty</returns>
        public override Expression VisitDatetimeConst(DalritorExpression.DatetimeConstContext context)
        {
            var dateVals = context.DATETIME()?.GetText().Split('.');
            // The literal is read as six dot-separated integers: year, month, day, hour, minute
            // and second. If the token is missing or splits into any other number of parts, the
            // empty marker is returned without calling the error handler.
            if (dateVals == null || dateVals.Length != 6)
            {
                return Expression.Empty;
            }

            // The parts are checked in order and the first failure ends the visit, so at most one
            // error is reported per literal. The year must lie in 1 to 9999, the range DateTime
            // accepts.
            if (!int.TryParse(dateVals[0], out var dateYear) || dateYear < 1 || dateYear > 9999)
            {
                _errorHandler?.Invoke(new ExpressionError(
                    ExpressionErrorSource.Semantic,
                    $"Для ConstantExpression типа \"Дата\" указано некорректное значение параметра {"year"}: {dateVals[0]}",
                    SetPosition(context),
                    ValidationResultLevel.Error));
                return DefaultResult;
            }

            // The month is validated before the day, because the day check needs a valid year and
            // month for DateTime.DaysInMonth.
            if (!int.TryParse(dateVals[1], out var dateMonth) || dateMonth < 1 || dateMonth > 12)
            {
                _errorHandler?.Invoke(new ExpressionError(
                    ExpressionErrorSource.Semantic,
                    $"Для ConstantExpression типа \"Дата\" указано некорректное значение параметра {"month"}: {dateVals[1]}",
                    SetPosition(context),
                    ValidationResultLevel.Error));
                return DefaultResult;
            }

            // The upper bound follows the real month length: day 31 fails for a 30-day month, and
            // day 29 of the second month passes only in leap years.
            if (!int.TryParse(dateVals[2], out var dateDay) || dateDay < 1 || dateDay > DateTime.DaysInMonth(dateYear, dateMonth))
            {
                _errorHandler?.Invoke(new ExpressionError(
                    ExpressionErrorSource.Semantic,
                    $"Для ConstantExpression типа \"Дата\" указано некорректное значение параметра {"day"}: {dateVals[2]}",
                    SetPosition(context),
                    ValidationResultLevel.Error));
                return DefaultResult;
            }

            // Hours use the 24-hour range 0 to 23; minutes below use 0 to 59.
            if (!int.TryParse(dateVals[3], out var dateHour) || dateHour < 0 || dateHour > 23)
            {
                _errorHandler?.Invoke(new ExpressionError(
                    ExpressionErrorSource.Semantic,
                    $"Для ConstantExpression типа \"Дата\" указано некорректное значение параметра {"hour"}: {dateVals[3]}",
                    SetPosition(context),
                    ValidationResultLevel.Error));
                return DefaultResult;
            }

            if (!int.TryParse(dateVals[4], out var dateMinute) || dateMinute < 0 || dateMinute > 59)
            {
                _errorHandler?.Invoke(new ExpressionError(
                    ExpressionErrorSource.Semantic,
                    $"Для ConstantExpression типа \"Дата\" указано некорректное значение параметра {"minutes"}: {dateVals[4]}",
                    SetPosition(context),
                    ValidationResultLevel.Error));
                return DefaultResult;
            }

            // Seconds stop at 59, so 60 is rejected. Once all six parts pass, every argument of
            // the DateTime constructor below is in range.
            if (!int.TryParse(dateVals[5], out var dateSecond) || dateSecond < 0 || dateSecond > 59)
            {
                _errorHandler?.Invoke(new ExpressionError(
                    ExpressionErrorSource.Semantic,
                    $"Для ConstantExpression типа \"Дата\" указано некорректное значение параметра {"second"}: {dateVals[5]}",
                    SetPosition(context),
                    ValidationResultLevel.Error));
                return DefaultResult;
            }

            // This constructor overload leaves the Kind of the value unspecified.
            var constValue = new DateTime(dateYear, dateMonth, dateDay, dateHour, dateMinute, dateSecond);
            return new ConstantExpression(constValue)
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Константное выражение - Дата ISO
        /// </summary>
        /// <param name="context">Информация об объявлении константы даты и времени в формате ISO</param>
        /// <returns>Описание константного значения даты</returns>
        public override Expression VisitDatetimeConstISO(DalritorExpression.DatetimeConstISOContext context)
        {
            // Unlike the dotted form, the ISO text goes straight to DateTime.Parse, so an
            // unparsable value throws FormatException instead of reaching the error handler.
            var value = DateTime.Parse(context.DateTimeISO().GetText());
            return new ConstantExpression(value)
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Константное выражение - действительное число
        /// </summary>
        /// <param name="context">Информация об объявлении константы действительного числа</param>
        /// <returns>Если число имеет:<br/>
        /// * Два знака после точки, число представляется в качестве десятичной дроби;<br/>
        /// * Больше/меньше двух знаков после точки, то число является действительным с плавающей запятой, при этом распознается double</returns>
        public override Expression VisitNewDoubleConst(DalritorExpression.NewDoubleConstContext context)
        {
            var val = context.REAL_LITERAL().GetText();
            // The type depends on how many characters follow the first '.' or ',': exactly two
            // gives a decimal, anything else a double. For 12.50 the tail 50 has length 2, so a
            // decimal is built; 12.5 and 12.500 become doubles.
            if (val.Substring(val.IndexOfAny(new[] { ',', '.' }) + 1).Length == 2)
            {
                var decValue = decimal.Parse(val, CultureInfo.InvariantCulture);
                return new ConstantExpression(decValue)
                {
                    Position = SetPosition(context)
                };
            }

            // Parsing uses the invariant culture, so '.' is the decimal separator whatever the
            // machine's locale.
            var doubleValue = double.Parse(val, CultureInfo.InvariantCulture);
            return new ConstantExpression(doubleValue)
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Константное выражение - NULL Объекта
        /// </summary>
        /// <param name="context">Информация об объявлении ссылочной константы</param>
        /// <returns>Описание константного значения ссылки, равного NULL</returns>
        public override Expression VisitNullEntityConst(DalritorExpression.NullEntityConstContext context)
        {
            // Produces the same null constant as VisitNullConst; the node keeps no trace that the
            // null came from the entity form of the literal.
            return new ConstantExpression(null)
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Константное выражение - Идентификатор объекта модели
        /// </summary>
        /// <param name="context">Информация об объявлении глобального уникального идентификатора выражения с типом экземпляра сущности</param>
        /// <returns>Описание константы, представляющей собой экземпляр типа сущности с уникальным идентификатором в глобальном масштабе записи в БД</returns>
        public override Expression VisitEntityFullConst(DalritorExpression.EntityFullConstContext context)
        {
            // The whole rule text, not a single token, is handed to FromStringWithType, so it
            // receives the type part together with the identifier.
            return new ConstantExpression(ModelEntityUniqueIdentifierGuid.FromStringWithType(context.GetText()))
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Константное выражение - порядковый номер объекта модели
        /// </summary>
        /// <param name="context">Информация об объявлении уникального идентификатора выражения с типом экземпляра сущности</param>
        /// <returns>Описание константы, представляющей собой экземпляр типа сущности с уникальным идентификатором записи в БД</returns>
        public override Expression VisitEntityShortConst(DalritorExpression.EntityShortConstContext context)
        {
            // Only the GUID token's text is parsed, so any other tokens of the rule play no part
            // in the value.
            return new ConstantExpression(UniqueIdentifierGuid.FromString(context.GUID().GetText()))
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Константное выражение - тип экземпляра Сущности
        /// </summary>
        /// <param name="context">Информация об объявлении константы типа экземпляра Сущности</param>
        /// <returns>Описание константного значения типа экземпляра сущности</returns>
        public override Expression VisitEntityTypeConstant(DalritorExpression.EntityTypeConstantContext context)
        {
            // The type name goes into an EntityTypeConstantWrapper rather than into a bare string
            // constant.
            return new ConstantExpression(new EntityTypeConstantWrapper
            {
                EntityTypeName = GetEntityTypeName(context.entityTypeName())
            })
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Константное выражение - цвет
        /// </summary>
        /// <param name="context">Информация об объявлении константы цвета (hex-значения)</param>
        /// <returns>Описание константного значения цвета, введенного в качестве hex-значения</returns>
        public override Expression VisitColorHexConst(DalritorExpression.ColorHexConstContext context)
        {
            // The braces are removed and the rest is read as one hexadecimal int;
            // Color.FromArgb(int) takes the top byte as alpha and the next three as red, green and
            // blue. FF102030 gives alpha 255, red 16, green 32, blue 48; with only six digits the
            // alpha byte is 0. Non-hex text throws FormatException.
            var color = Color.FromArgb(int.Parse(context.COLOR().GetText().Replace("{", "").Replace("}", ""), NumberStyles.HexNumber));
            return new ConstantExpression(color)
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Константное выражение - Множество идентификаторов объектов модели
        /// </summary>
        /// <param name="context">Информация об объявлении предопределенного типа "Выборка"</param>
        /// <returns>Описание константного значения выражения типа "Множество" (предопределенный тип)</returns>
        public override Expression VisitArrayConst(DalritorExpression.ArrayConstContext context)
        {
            // Each listed identifier is parsed with Guid.Parse in source order, so a single
            // malformed entry throws FormatException, and duplicates are kept as written.
            return new ConstantExpression(new ArrayConstWrapper
            {
                EntityTypeName = GetEntityTypeName(context.entityTypeName()),
                Ids = context._guids.Select(it => Guid.Parse(it.Text)).ToList()
            })
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Константное выражение - Множество идентификаторов объектов модели
        /// </summary>
        /// <param name="context">Информация об объявлении предопределенного типа "Выборка" для новых версий языка выражений</param>
        /// <returns>Описание константного значения выражения типа "Множество" (предопределенный тип)</returns>
        public override Expression VisitNewArrayConst(DalritorExpression.NewArrayConstContext context)
        {
            // Builds exactly the same wrapper as VisitArrayConst; only the surrounding syntax of
            // the rule differs.
            return new ConstantExpression(new ArrayConstWrapper
            {
                EntityTypeName = GetEntityTypeName(context.entityTypeName()),
                Ids = context._guids.Select(it => Guid.Parse(it.Text)).ToList()
            })
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitTimeSpanConst(DalritorExpression.TimeSpanConstContext context)
        {
            // The integer literal counts seconds; reading it as a double lets TimeSpan.FromSeconds
            // take it directly, so 90 becomes one minute thirty seconds.
            var secondsTimeSpan = double.Parse(context.INT().GetText(), CultureInfo.InvariantCulture);
            return new ConstantExpression(TimeSpan.FromSeconds(secondsTimeSpan))
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Константное выражение - Время
        /// </summary>
        /// <param name="context">Информация об объявлении константы типа время</param>
        /// <returns>Описание константного значения времени</returns>
        public override Expression VisitTimeConst(DalritorExpression.TimeConstContext context)
        {
            // The TIME token text is read as a double and handed to TimeClass to build the value.
            return new ConstantExpression(
                new TimeClass(double.Parse(context.TIME().GetText())))
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Константное выражение - Длительность в годах
        /// </summary>
        /// <param name="context">Информация об объявлении константы типа длительности в годах</param>
        /// <returns>Описание константного значения длительности в годах</returns>
        public override Expression VisitYearsDurationConst(DalritorExpression.YearsDurationConstContext context)
        {
            // The token text is passed unchanged to YearsDuration.MaybeParseDbValue, and whatever
            // that returns becomes the constant.
            return new ConstantExpression(YearsDuration.MaybeParseDbValue(context.YEARSDURATIONCONSTANT().GetText()))
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Константное выражение - Длительность в часах
        /// </summary>
        /// <param name="context">Информация об объявлении константы типа длительности в часах</param>
        /// <returns>Описание константного значения длительности в часах</returns>
        public override Expression VisitHoursDurationConst(DalritorExpression.HoursDurationConstContext context)
        {
            // Convert.ToInt32 throws OverflowException for a value beyond the int range instead of
            // reporting through the error handler.
            return new ConstantExpression(new HoursDuration(Convert.ToInt32(context.INT().GetText())))
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Константное выражение - Иконка
        /// </summary>
        /// <param name="context">Информация об объявлении значения-иконки</param>
        /// <returns>Описание константного значения типа иконка</returns>
        public override Expression VisitIconConst(DalritorExpression.IconConstContext context)
        {
            // The icon constant keeps only its integer id, wrapped in an IconConstWrapper.
            return new ConstantExpression(new IconConstWrapper { IconId = int.Parse(context.INT().GetText()) })
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Константное выражение - NULL
        /// </summary>
        /// <param name="context">Информация об объявлении пустой константы</param>
        /// <returns>Описание пустого константного значения</returns>
        public override Expression VisitNullConst(DalritorExpression.NullConstContext context)
        {
            return new ConstantExpression(null)
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Константное выражение - строка в виде true/false
        /// </summary>
        /// <param name="context">Информация об объявлении константы логического типа</param>
        /// <returns>Описание логического константного значения</returns>
        public override Expression VisitBoolean_string(DalritorExpression.Boolean_stringContext context)
        {
            // bool.Parse ignores case, so True and FALSE are accepted as well as the lower-case
            // forms.
            return new ConstantExpression(bool.Parse(context.GetText()))
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Константное выражение - строка
        /// </summary>
        /// <param name="context">Информация об объявлении строковой константы</param>
        /// <returns>Описание константного значения типа строка</returns>
        public override Expression VisitStringConstant(DalritorExpression.StringConstantContext context)
        {
            var raw = context.STRING().GetText();
            // The first and last characters, the quotes, are cut off and each escaped quote \"
            // becomes a plain quote, so the source text "say \"hi\"" yields say "hi". No other
            // escape sequence is translated.
            return new ConstantExpression(raw.Substring(1, raw.Length - 2).Replace("\\\"", "\""))
            {
                Position = SetPosition(context)
            };
        }

        #endregion

        /// <summary>
        /// Ссылки - свойство текущего объекта
        /// </summary>
        /// <param name="context">Информация об объявлении пути к свойству </param>
        /// <returns>Структура выражения, определяющая свойство сущности</returns>
        public override Expression VisitArrayContainerProperty(DalritorExpression.ArrayContainerPropertyContext context)
        {
            // The optional path becomes a dot-joined string, empty when no path is given, e.g.
            // segments A and B give A.B; the level token is parsed as an int, so a level beyond
            // the int range throws.
            return new ArrayContainerPropertyExpression(context.path != null ? string.Join(".", context.path._path.Select(this.GetPropertyName)) : "", int.Parse(context.level.Text))
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Ссылка на свойство, определяющее множество ссылок
        /// </summary>
        public override Expression VisitArrayEntityProperty(DalritorExpression.ArrayEntityPropertyContext context)
        {
            // Joins the property path with dots, e.g. Items and Owner give Items.Owner; unlike the
            // container form above, the path is required here.
            return new ArrayEntityPropertyExpression(string.Join(".", context.path._path.Select(this.GetPropertyName)))
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Ссылка на свойство ссылки объекта
        /// </summary>
        /// <param name="context">Информация об объявлении пути к родительским или дочерним свойствам</param>
        /// <returns>Структура выражения, определяющая путь к родительским или дочерним объектам по иерархической связи мастер-деталь в БД</returns>
        public override Expression VisitLinkChildProperty(DalritorExpression.LinkChildPropertyContext context)
        {
            // When the THIS keyword is used, its own text stands in for the path instead of a
            // property chain.
            var thisNode = context.THIS();
            if (thisNode != null)
            {
                return new LinkEntityPropertyExpression(thisNode.GetText(), true)
                {
                    Position = SetPosition(context)
                };
            }
            // true is passed here and false in the parent variant below; that flag is the only
            // difference between the nodes the two rules build.
            return new LinkEntityPropertyExpression(string.Join(".", context.propertyPath()._path.Select(this.GetPropertyName)), true)
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Ссылка на свойство родительского объекта
        /// </summary>
        /// <param name="context">Информация об объявлении пути к родительским или дочерним свойствам</param>
        /// <returns>Структура выражения, определяющая путь к родительским или дочерним объектам по иерархической связи мастер-деталь в БД</returns>
        public override Expression VisitLinkParentProperty(DalritorExpression.LinkParentPropertyContext context)
        {
            // Same THIS shortcut and path joining as the child variant, with the flag set to
            // false.
            var thisNode = context.THIS();
            if (thisNode != null)
            {
                return new LinkEntityPropertyExpression(thisNode.GetText(), false)
                {
                    Position = SetPosition(context)
                };
            }
            return new LinkEntityPropertyExpression(string.Join(".", context.propertyPath()._path.Select(this.GetPropertyName)), false)
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Ссылка на свойство входного параметра отчета.<br />
        /// Структура выражения определяет путь к свойству входного параметра отчета
        /// </summary>
        public override Expression VisitReportParameterProperty(DalritorExpression.ReportParameterPropertyContext context)
        {
            // Joins the report parameter's property path with dots, as the entity property rules
            // do.
            return new ReportParameterPropertyExpression(string.Join(".", context.propertyPath()._path.Select(this.GetPropertyName)))
            {
                Position = SetPosition(context)
            };
        }


        #region entity

        /// <summary>
        /// Ссылка на свойство типизированной сущности в открытой карточке объекта
        /// </summary>
        /// <param name="context">Информация о заданном пути к свойствам, в котором указывается "." (точка) в том случае, если ссылка на свойства текущего объекта открытого окна</param>
        /// <returns>Структура выражения, определяющая путь к свойству сущности как ссылки на текущий объект</returns>
        public override Expression VisitEntityPropertyContainer(DalritorExpression.EntityPropertyContainerContext context)
        {
            // With no property path the node refers to the current object through the single-dot
            // path.
            if (context.propertyPath() == null)
                return new EntityPropertyExpression(".")
                {
                    Position = SetPosition(context)
                };

            // With a path, two leading dots precede the dot-joined segments, so A and B give
            // ..A.B, which keeps it apart from the plain A.B that VisitEntityPropertyPath builds.
            return new EntityPropertyExpression($"..{string.Join(".", context.propertyPath()._path.Select(this.GetPropertyName))}")
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Свойство типизированной сущности - путь к свойству, передаваемому в выражение
        /// </summary>
        /// <param name="context">Информация об объявлении пути к свойствам, передаваемым в выражение</param>
        /// <returns>Структура выражения, определяющая путь к свойству, передаваемому в выражение</returns>
        public override Expression VisitEntityPropertyPath(DalritorExpression.EntityPropertyPathContext context)
        {
            return new EntityPropertyExpression(string.Join(".", context.propertyPath()._path.Select(GetPropertyName)))
            {
                Position = SetPosition(context)
            };
        }
        #endregion

        /// <summary>
        /// Оператор множества IN
        /// </summary>
        /// <param name="context">Информация о выражении с бинарным оператором IN</param>
        /// <returns>Структура выражения, определяющая вхождение множества значений в выражение</returns>
        public override Expression VisitIn(DalritorExpression.InContext context)
        {
            // Each listed value is visited and cast to ConstantExpression; Enumerable.Cast throws
            // InvalidCastException when ToArray reaches an element of any other node type.
            return new InExpression(Visit(context.value), context._inValues.Select(Visit).Cast<ConstantExpression>().ToArray())
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Значение, полученное из выражения, содержащего оператор суммирования
        /// </summary>
        /// <param name="context">Информация о выражении с операторами добавления</param>
        /// <returns>Результат (значение) выражения с оператором суммирования</returns>
        public override Expression VisitMultiAddExpression(DalritorExpression.MultiAddExpressionContext context)
        {
            // Every element is visited in source order and the results reach the node as one
            // array; nothing is folded into binary nodes, unlike the + operator rule.
            return new MultyAddExpression(context._elements.Select(Visit).ToArray())
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Значение, полученное из выражения, содержащего оператор произведения
        /// </summary>
        /// <param name="context">Информация о выражении с операторами умножения</param>
        /// <returns>Результат (значение) выражения с операторов умножения</returns>
        public override Expression VisitMultiMulExpression(DalritorExpression.MultiMulExpressionContext context)
        {
            return new MultyMulExpression(context._elements.Select(Visit).ToArray())
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Значение, полученное из выражения, содержащего логический оператор AND
        /// </summary>
        /// <param name="context">Информация о выражении с логическим оператором AND</param>
        /// <returns>Результат (значение) выражения с логическим оператором AND</returns>
        public override Expression VisitMultiAndExpression(DalritorExpression.MultiAndExpressionContext context)
        {
            return new MultyAndExpression(context._elements.Select(Visit).ToArray())
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Значение, полученное из выражения, содержащего логический оператор OR
        /// </summary>
        /// <param name="context">Информация о выражении с логическим оператором OR</param>
        /// <returns>Результат (значение) выражения с логическим оператором OR</returns>
        public override Expression VisitMultiOrExpression(DalritorExpression.MultiOrExpressionContext context)
        {
            return new MultyOrExpression(context._elements.Select(Visit).ToArray())
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Значение, полученное из выражения, содержащего оператор строкового сложения
        /// </summary>
        /// <param name="context">Информация о выражении с оператором строкового сложения</param>
        /// <returns>Результат (значение) выражения с оператором строкового сложения</returns>
        public override Expression VisitMultiStringExpression(DalritorExpression.MultiStringExpressionContext context)
        {
            return new MultyConcatStringExpression(context._elements.Select(Visit).ToArray())
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Создание выражения, содержащего список значений
        /// </summary>
        /// <param name="context">Информация о выражении со списком значений</param>
        /// <returns>Выражение-список значений</returns>
        public override Expression VisitMultiListExpression(DalritorExpression.MultiListExpressionContext context)
        {
            // Same element handling as the other multi forms; this list node type is also used for
            // the case lists of the switch functions.
            return new MultyListExpression(context._elements.Select(Visit).ToArray())
            {
                Position = SetPosition(context)
            };
        }

        #region function

        /// <summary>
        /// Создание выборки объектов ИСР в соответсвии с условием
        /// </summary>
        public override Expression VisitCreateArrayByCondition(DalritorExpression.CreateArrayByConditionContext context)
        {
            // VisitAggregateTypeArgument is called directly rather than through Visit, so the
            // typed override above always builds the first argument.
            return new CreateArrayByConditionFunction(VisitAggregateTypeArgument(context.aggregateTypeArgument()),
                Visit(context.condition))
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Создание выражения, возвращающего значение ссылочного свойства выбранного объекта (старый формат)
        /// </summary>
        /// <param name="context">Информация о объявлении пути к свойствам, передаваемых в выражение</param>
        public override Expression VisitValueFromChildOld(DalritorExpression.ValueFromChildOldContext context)
        {
            // The third argument comes from a direct call to VisitPropertyOrNull rather than from
            // Visit.
            return new ValueFromChildFunction(Visit(context.value),
                Visit(context.dataType()), VisitPropertyOrNull(context.propertyOrNull()))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitGetObjectLink(DalritorExpression.GetObjectLinkContext context)
        {
            // Expression.Empty is passed when neither a function container nor an entity property
            // is present; when both are, the function container is used.
            Expression entityProperty = Expression.Empty;
            if (context.function_container() != null)
                entityProperty = Visit(context.function_container());
            else if (context.entityProperty() != null)
                entityProperty = Visit(context.entityProperty());

            return new GetObjectLinkFunction(entityProperty)
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Создание выражения, возвращающего значение ссылочного свойства выбранного объекта (новый формат)
        /// </summary>
        /// <param name="context">Информация о объявлении пути к свойствам, передаваемых в выражение</param>
        public override Expression VisitValueFromChildNew(DalritorExpression.ValueFromChildNewContext context)
        {
            // A missing entity property becomes a NullFunction placeholder without a Position,
            // unlike the positioned NullFunction built for an explicit null function call.
            return new ValueFromChildFunction(Visit(context.value),
                Visit(context.dataType()), context.entityProperty() != null ? Visit(context.entityProperty()) : new NullFunction())
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Функция создания выборки объектов ИСР, являющихся массивами
        /// </summary>
        /// <param name="context">Информация о объявлении функции формирования списка ссылок, удовлетворяющих заданному условию (CreateArrayList)</param>
        public override Expression VisitCreateArrayList(DalritorExpression.CreateArrayListContext context)
        {
            // Sorting and child types are optional; each absent one becomes a position-less
            // NullFunction, so the function always receives four arguments.
            return new CreateArrayListFunction(this.VisitArrayEntityProperty(context.arrayEntityProperty()), Visit(context.condition), context.sorting != null ? VisitSortingExpression(context.sorting) : new NullFunction(), context.childTypes != null ? VisitChildTypesExpression(context.childTypes) : new NullFunction())
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Функция создания выборки типизированных объектов, удовлетворяющих условию
        /// </summary>
        /// <param name="context">Информация о объявлении функции формирования набора ссылок на типизированные объекты, удовлетворяющие заданному условию</param>
        public override Expression VisitCreateByTypeList(DalritorExpression.CreateByTypeListContext context)
        {
            // Same optional-argument handling as CreateArrayList, with a type argument in place of
            // the array property.
            return new CreateByTypeListFunction(VisitAggregateTypeArgument(context.aggregateTypeArgument()), Visit(context.condition),
                context.sorting != null ? VisitSortingExpression(context.sorting) : new NullFunction(), context.childTypes != null ? VisitChildTypesExpression(context.childTypes) : new NullFunction())
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Функция создания выборки объектов, на которые ссылается свойство, удовлетворяющих условию
        /// </summary>
        public override Expression VisitCreateReferencedList(DalritorExpression.CreateReferencedListContext context)
        {
            // The property argument is built by a direct call, so it is always an
            // AggregatePropertyArgumentExpression carrying the root:Type.key text.
            return new CreateReferencedListFunction(
                VisitAggregatePropertyArgument(context.aggregatePropertyArgument()),
                Visit(context.condition),
                context.sorting != null ? VisitSortingExpression(context.sorting) : new NullFunction(),
                context.childTypes != null ? VisitChildTypesExpression(context.childTypes) : new NullFunction())
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Функция создания выборки родственных объектов, удовлетворяющих указанному условию
        /// </summary>
        /// <param name="context">Информация о объявлении функции формирования списка ссылок на родственные объекты, удовлетворяющие заданному условию</param>
        public override Expression VisitCreateSiblingList(DalritorExpression.CreateSiblingListContext context)
        {
            // Here even the first argument is optional and falls back to a NullFunction, alongside
            // sorting and child types.
            return new CreateSiblingListFunction(
                context.entityProperty() != null ? Visit(context.entityProperty()) : new NullFunction(),
                Visit(context.condition), context.sorting != null ? VisitSortingExpression(context.sorting) : new NullFunction(),
                context.childTypes != null ? VisitChildTypesExpression(context.childTypes) : new NullFunction())
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitAggregate_function(DalritorExpression.Aggregate_functionContext context)
        {
            // The aggregate call is represented by the node of its list function; the
            // list-function overrides below read the collection part back from this context
            // themselves, so no node of its own is added here.
            return Visit(context.list_function_new());
        }

        #region containers

        public override Expression VisitListBaseAnyDouble_new(DalritorExpression.ListBaseAnyDouble_newContext context)
        {
            // The collection is not passed down: the method climbs two levels to the enclosing
            // aggregate_function. If the tree is shaped differently, the as-cast gives null and
            // parent.aggregate_new() throws NullReferenceException.
            var parent = context.Parent.Parent as DalritorExpression.Aggregate_functionContext;

            // для новой версии языка - вместо ключевого слова list - начало агрегатной функции
            switch (context.op.Type)
            {
                case DalritorExpression.OP_LIST_FIRST:
                case DalritorExpression.OP_LIST_FIRST_LARGE:
                    // Arguments are evaluated left to right, so the collection subtree is visited
                    // before the item expression; each function is reached by two token types that
                    // map to the same node.
                    return new ListFirstFunction(Visit(parent.aggregate_new()), Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_LIST_LAST:
                case DalritorExpression.OP_LIST_LAST_LARGE:
                    return new ListLastFunction(Visit(parent.aggregate_new()), Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_LIST_NEXT:
                case DalritorExpression.OP_LIST_NEXT_LARGE:
                    return new ListNextFunction(Visit(parent.aggregate_new()), Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_LIST_PREV:
                case DalritorExpression.OP_LIST_PREV_LARGE:
                    return new ListPrevFunction(Visit(parent.aggregate_new()), Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_LIST_START:
                case DalritorExpression.OP_LIST_START_LARGE:
                    return new ListStartFunction(Visit(parent.aggregate_new()), Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                default:
                    return base.VisitListBaseAnyDouble_new(context);
            }
        }

        public override Expression VisitListBaseComparableDouble_new(DalritorExpression.ListBaseComparableDouble_newContext context)
        {
            // Same grandparent lookup as the other list functions of this form; max and min are
            // each reached by two token types.
            var parent = context.Parent.Parent as DalritorExpression.Aggregate_functionContext;

            switch (context.op.Type)
            {
                case DalritorExpression.OP_LIST_MAX:
                case DalritorExpression.OP_MATH_MAX_LARGE:
                    return new ListMaxFunction(Visit(parent.aggregate_new()), Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_LIST_MIN:
                case DalritorExpression.OP_MATH_MIN_LARGE:
                    return new ListMinFunction(Visit(parent.aggregate_new()), Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                default:
                    return base.VisitListBaseComparableDouble_new(context);
            }
        }

        public override Expression VisitListBaseEntitySingle_new(DalritorExpression.ListBaseEntitySingle_newContext context)
        {
            // Single-argument list functions take only the collection from the grandparent and
            // visit nothing from their own context.
            var parent = context.Parent.Parent as DalritorExpression.Aggregate_functionContext;
            switch (context.op.Type)
            {
                case DalritorExpression.OP_LIST_FIRST_ITEM:
                case DalritorExpression.OP_LIST_FIRST_ITEM_LARGE:
                    return new ListFirstItemFunction(Visit(parent.aggregate_new()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_LIST_LAST_ITEM:
                case DalritorExpression.OP_LIST_LAST_ITEM_LARGE:
                    return new ListLastItemFunction(Visit(parent.aggregate_new()))
                    {
                        Position = SetPosition(context)
                    };

                default:
                    return base.VisitListBaseEntitySingle_new(context);
            }
        }

        public override Expression VisitListBaseIntSingle_new(DalritorExpression.ListBaseIntSingle_newContext context)
        {
            // Count and item position both receive just the collection; no item expression is
            // read.
            var parent = context.Parent.Parent as DalritorExpression.Aggregate_functionContext;
            switch (context.op.Type)
            {
                case DalritorExpression.OP_LIST_COUNT:
                case DalritorExpression.OP_LIST_COUNT_LARGE:
                    return new ListCountFunction(Visit(parent.aggregate_new()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_LIST_ITEM_POSITION:
                case DalritorExpression.OP_LIST_ITEM_POSITION_LARGE:
                    return new ListItemPositionFunction(Visit(parent.aggregate_new()))
                    {
                        Position = SetPosition(context)
                    };

                default:
                    return base.VisitListBaseIntSingle_new(context);
            }
        }

        public override Expression VisitListBaseBoolSingle_new(DalritorExpression.ListBaseBoolSingle_newContext context)
        {
            var parent = context.Parent.Parent as DalritorExpression.Aggregate_functionContext;
            // This rule has a single meaning, so no operator switch is made and ListContains is
            // always built.
            return new ListContainsFunction(Visit(parent.aggregate_new()))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitListBaseBoolTriple_new(DalritorExpression.ListBaseBoolTriple_newContext context)
        {
            var parent = context.Parent.Parent as DalritorExpression.Aggregate_functionContext;
            switch (context.op.Type)
            {
                case DalritorExpression.OP_LIST_ALL:
                case DalritorExpression.OP_LIST_ALL_LARGE:
                    // All and any take the collection, an item expression and a default
                    // expression, visited in that order.
                    return new ListAllFunction(Visit(parent.aggregate_new()), Visit(context.item), Visit(context.defaultExpr))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_LIST_ANY:
                case DalritorExpression.OP_LIST_ANY_LARGE:
                    return new ListAnyFunction(Visit(parent.aggregate_new()), Visit(context.item), Visit(context.defaultExpr))
                    {
                        Position = SetPosition(context)
                    };

                default:
                    return base.VisitListBaseBoolTriple_new(context);
            }
        }

        public override Expression VisitListBaseNumberTriple_new(DalritorExpression.ListBaseNumberTriple_newContext context)
        {
            var parent = context.Parent.Parent as DalritorExpression.Aggregate_functionContext;
            switch (context.op.Type)
            {
                case DalritorExpression.OP_LIST_AVERAGE:
                case DalritorExpression.OP_LIST_AVERAGE_LARGE:
                    // Average and sum follow the same three-argument shape as all and any.
                    return new ListAverageFunction(Visit(parent.aggregate_new()), Visit(context.item), Visit(context.defaultExpr))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_LIST_SUM:
                case DalritorExpression.OP_LIST_SUM_LARGE:
                    return new ListSumFunction(Visit(parent.aggregate_new()), Visit(context.item), Visit(context.defaultExpr))
                    {
                        Position = SetPosition(context)
                    };

                default:
                    return base.VisitListBaseNumberTriple_new(context);
            }
        }

        public override Expression VisitListToDescriptionFunction_new(DalritorExpression.ListToDescriptionFunction_newContext context)
        {
            var parent = context.Parent.Parent as DalritorExpression.Aggregate_functionContext;

            // Besides the collection, the entity separator, property separator and property list
            // are visited in argument order.
            return new ListToDescriptionFunction(Visit(parent.aggregate_new()), Visit(context.entitySeparator), Visit(context.propertySeparator), Visit(context.propertyList))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitAggregate_new_type(DalritorExpression.Aggregate_new_typeContext context)
        {
            // An absent where clause becomes the constant true, so the list is built with an
            // always-true condition; a present one is visited through its condition child.
            var whereExpr = context.where() == null
                ? (Expression)new ConstantExpression(true)
                {
                    Position = SetPosition(context)
                }
                : Visit(context.where().condition);
            // The order clause is flattened into one string constant: each sort item gives the
            // visited property node turned into text by string concatenation, a dash and the
            // ascending or descending keyword as written, joined by semicolons, e.g. X-ASC;Y-DESC.
            // That text therefore depends on the property node's ToString.
            var orderExpr = context.order_by() == null
                ? (Expression)new NullFunction()
                {
                    Position = SetPosition(context)
                }
                : new ConstantExpression(string.Join(";", context.order_by()._sorting.Select(it =>
                    Visit(it.entityProperty()) + "-" + (it.ASCENDING() != null ? it.ASCENDING().GetText() : it.DESCENDING().GetText()))))
                {
                    Position = SetPosition(context.order_by())
                };
            // Included types become their bracket-free names joined by semicolons, A;B for two
            // types, and a missing clause gives a NullFunction. The constants span their own
            // clause, while the placeholders take the whole rule's span.
            var includeExpr = context.include() == null
                ? (Expression)new NullFunction()
                {
                    Position = SetPosition(context)
                }
                : new ConstantExpression(string.Join(";", context.include()._types.Select(GetEntityTypeName)))
                {
                    Position = SetPosition(context.include())
                };

            // The result is the same node type the CreateByTypeList function builds, so both
            // syntaxes yield the same kind of tree.
            return new CreateByTypeListFunction(VisitAggregateTypeArgument(context.aggregateTypeArgument()), whereExpr, orderExpr, includeExpr)
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitAggregate_new_array(DalritorExpression.Aggregate_new_arrayContext context)
        {
            // Where, order and include are handled exactly as in VisitAggregate_new_type.
            var whereExpr = context.where() == null
                ? (Expression)new ConstantExpression(true)
                {
                    Position = SetPosition(context)
                }
                : Visit(context.where().condition);
            var orderExpr = context.order_by() == null
                ? (Expression)new NullFunction()
                {
                    Position = SetPosition(context)
                }
                : new ConstantExpression(string.Join(";", context.order_by()._sorting.Select(it =>
                    Visit(it.entityProperty()) + "-" + (it.ASCENDING() != null ? it.ASCENDING().GetText() : it.DESCENDING().GetText()))))
                {
                    Position = SetPosition(context.order_by())
                };
            var includeExpr = context.include() == null
                ? (Expression)new NullFunction()
                {
                    Position = SetPosition(context)
                }
                : new ConstantExpression(string.Join(";", context.include()._types.Select(GetEntityTypeName)))
                {
                    Position = SetPosition(context.include())
                };
            // An optional select path is appended with a leading dot: property Items and select
            // path Owner.Name make Items.Owner.Name; without a select part the property name
            // stands alone.
            var select = context.select() != null && context.select().propertyPath() != null ? "." + string.Join(".", context.select().propertyPath()._path.Select(this.GetPropertyName)) : "";

            // The array property node is built directly from text rather than visited, and the
            // result has the same node type that the CreateArrayList function form builds.
            return new CreateArrayListFunction(new ArrayEntityPropertyExpression(GetPropertyName(context.propertyName()) + select), whereExpr, orderExpr, includeExpr)
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitSortingExpression(DalritorExpression.SortingExpressionContext context)
        {
            // A sorting argument given as a function container yields a position-less
            // NullFunction, so nothing from the container is kept.
            if (context.function_container() != null)
                return new NullFunction();

            // Otherwise the rule text is treated as a quoted literal: the outer characters are
            // dropped and escaped quotes unescaped, as for string constants.
            var raw = context.GetText();
            return new ConstantExpression(raw.Substring(1, raw.Length - 2).Replace("\\\"", "\""))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitChildTypesExpression(DalritorExpression.ChildTypesExpressionContext context)
        {
            // Child types follow the same two cases as sorting.
            if (context.function_container() != null)
                return new NullFunction();

            var raw = context.GetText();
            return new ConstantExpression(raw.Substring(1, raw.Length - 2).Replace("\\\"", "\""))
            {
                Position = SetPosition(context)
            };
        }

        #endregion

        /// <summary>
        /// These list functions name their collection in the list child instead of reaching a
        /// parent context; the token-to-node mapping matches the aggregate forms above.
        /// </summary>
        public override Expression VisitListBaseAnyDouble(DalritorExpression.ListBaseAnyDoubleContext context)
        {
            switch (context.op.Type)
            {
                case DalritorExpression.OP_LIST_FIRST:
                case DalritorExpression.OP_LIST_FIRST_LARGE:
                    return new ListFirstFunction(Visit(context.list), Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_LIST_LAST:
                case DalritorExpression.OP_LIST_LAST_LARGE:
                    return new ListLastFunction(Visit(context.list), Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_LIST_NEXT:
                case DalritorExpression.OP_LIST_NEXT_LARGE:
                    return new ListNextFunction(Visit(context.list), Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_LIST_PREV:
                case DalritorExpression.OP_LIST_PREV_LARGE:
                    return new ListPrevFunction(Visit(context.list), Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_LIST_START:
                case DalritorExpression.OP_LIST_START_LARGE:
                    return new ListStartFunction(Visit(context.list), Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                default:
                    return base.VisitListBaseAnyDouble(context);
            }
        }

        public override Expression VisitListBaseComparableDouble(DalritorExpression.ListBaseComparableDoubleContext context)
        {
            switch (context.op.Type)
            {
                case DalritorExpression.OP_LIST_MAX:
                case DalritorExpression.OP_MATH_MAX_LARGE:
                    return new ListMaxFunction(Visit(context.list), Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_LIST_MIN:
                case DalritorExpression.OP_MATH_MIN_LARGE:
                    return new ListMinFunction(Visit(context.list), Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                default:
                    return base.VisitListBaseComparableDouble(context);
            }
        }

        public override Expression VisitListBaseEntitySingle(DalritorExpression.ListBaseEntitySingleContext context)
        {
            switch (context.op.Type)
            {
                case DalritorExpression.OP_LIST_FIRST_ITEM:
                case DalritorExpression.OP_LIST_FIRST_ITEM_LARGE:
                    return new ListFirstItemFunction(Visit(context.list))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_LIST_LAST_ITEM:
                case DalritorExpression.OP_LIST_LAST_ITEM_LARGE:
                    return new ListLastItemFunction(Visit(context.list))
                    {
                        Position = SetPosition(context)
                    };

                default:
                    return base.VisitListBaseEntitySingle(context);
            }
        }

        public override Expression VisitListBaseIntSingle(DalritorExpression.ListBaseIntSingleContext context)
        {
            switch (context.op.Type)
            {
                case DalritorExpression.OP_LIST_COUNT:
                case DalritorExpression.OP_LIST_COUNT_LARGE:
                    return new ListCountFunction(Visit(context.list))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_LIST_ITEM_POSITION:
                case DalritorExpression.OP_LIST_ITEM_POSITION_LARGE:
                    return new ListItemPositionFunction(Visit(context.list))
                    {
                        Position = SetPosition(context)
                    };

                default:
                    return base.VisitListBaseIntSingle(context);
            }
        }

        /// <summary>
        /// ListContains is built from the list alone, as in the aggregate form.
        /// </summary>
        public override Expression VisitListBaseBoolSingle(DalritorExpression.ListBaseBoolSingleContext context)
        {
            return new ListContainsFunction(Visit(context.list))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitListBaseBoolTriple(DalritorExpression.ListBaseBoolTripleContext context)
        {
            switch (context.op.Type)
            {
                case DalritorExpression.OP_LIST_ALL:
                case DalritorExpression.OP_LIST_ALL_LARGE:
                    return new ListAllFunction(Visit(context.list), Visit(context.item), Visit(context.defaultExpr))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_LIST_ANY:
                case DalritorExpression.OP_LIST_ANY_LARGE:
                    return new ListAnyFunction(Visit(context.list), Visit(context.item), Visit(context.defaultExpr))
                    {
                        Position = SetPosition(context)
                    };

                default:
                    return base.VisitListBaseBoolTriple(context);
            }
        }

        public override Expression VisitListBaseNumberTriple(DalritorExpression.ListBaseNumberTripleContext context)
        {
            switch (context.op.Type)
            {
                case DalritorExpression.OP_LIST_AVERAGE:
                case DalritorExpression.OP_LIST_AVERAGE_LARGE:
                    return new ListAverageFunction(Visit(context.list), Visit(context.item), Visit(context.defaultExpr))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_LIST_SUM:
                case DalritorExpression.OP_LIST_SUM_LARGE:
                    return new ListSumFunction(Visit(context.list), Visit(context.item), Visit(context.defaultExpr))
                    {
                        Position = SetPosition(context)
                    };

                default:
                    return base.VisitListBaseNumberTriple(context);
            }
        }

        public override Expression VisitListToDescriptionFunction(DalritorExpression.ListToDescriptionFunctionContext context)
        {
            return new ListToDescriptionFunction(Visit(context.list), Visit(context.entitySeparator), Visit(context.propertySeparator), Visit(context.propertyList))
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Takes the array property and the value to look for, visited in that order.
        /// </summary>
        public override Expression VisitArrayContains(DalritorExpression.ArrayContainsContext context)
        {
            return new ArrayContainsFunction(Visit(context.property), Visit(context.value))
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// The two arrays are passed in source order; the not-empty and extract variants below
        /// share this shape.
        /// </summary>
        public override Expression VisitArrayIntersectSize(DalritorExpression.ArrayIntersectSizeContext context)
        {
            return new ArrayIntersectSizeFunction(Visit(context.array1), Visit(context.array2))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitArrayIntersectNotEmpty(DalritorExpression.ArrayIntersectNotEmptyContext context)
        {
            return new ArrayIntersectNotEmptyFunction(Visit(context.array1), Visit(context.array2))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitArrayIntersectExtract(DalritorExpression.ArrayIntersectExtractContext context)
        {
            return new ArrayIntersectExtractFunction(Visit(context.array1), Visit(context.array2))
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Функция получения объекта-контейнера
        /// </summary>
        /// <param name="context">Информация об объявлении функции получения контейнера</param>
        public override Expression VisitContainer(DalritorExpression.ContainerContext context)
        {
            // Argument-free functions such as this one and the current-user and current-date
            // functions produce leaf nodes that carry only their Position.
            return new ContainerFunction()
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Функция возвращает объект-сотрудника, чья учетная запись используется для входа в приложение
        /// </summary>
        /// <param name="context">Информация об объявлении функции, возвращающей текущего пользователя</param>
        public override Expression VisitCurrentUser(DalritorExpression.CurrentUserContext context)
        {
            return new CurrentUserFunction()
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Функция получения текущей даты без учета времени
        /// </summary>
        /// <param name="context">Информация об объявлении функции, возвращающей текущую дату</param>
        public override Expression VisitDateTimeNowDate(DalritorExpression.DateTimeNowDateContext context)
        {
            return new DateTimeNowDateFunction()
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Возвращает текущие дату и время
        /// </summary>
        /// <param name="context">Информация об объявлении функции, возвращающей текущие дату и время</param>
        public override Expression VisitDateTimeNow(DalritorExpression.DateTimeNowContext context)
        {
            return new DateTimeNowFunction()
            {
                Position = SetPosition(context)
            };
        }

        #region date

        public override Expression VisitDateTimeAddIntExpression(DalritorExpression.DateTimeAddIntExpressionContext context)
        {
            switch (context.op.Type)
            {
                case DalritorExpression.OP_DATETIME_ADDDAYS:
                case DalritorExpression.OP_DATETIME_ADDDAYS_LARGE:
                    // When no default value expression is given, a constant 0 without a Position
                    // is supplied, so each of these nodes always has three arguments.
                    return new DateTimeAddDaysFunction(Visit(context.from), Visit(context.interval), context.defaultValueExpr != null ? Visit(context.defaultValueExpr) : new ConstantExpression(0))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_DATETIME_ADDMONTHS:
                case DalritorExpression.OP_DATETIME_ADDMONTHS_LARGE:
                    return new DateTimeAddMonthsFunction(Visit(context.from), Visit(context.interval), context.defaultValueExpr != null ? Visit(context.defaultValueExpr) : new ConstantExpression(0))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_DATETIME_ADDQUARTERS:
                case DalritorExpression.OP_DATETIME_ADDQUARTERS_LARGE:
                    return new DateTimeAddQuartersFunction(Visit(context.from), Visit(context.interval), context.defaultValueExpr != null ? Visit(context.defaultValueExpr) : new ConstantExpression(0))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_DATETIME_ADDYEARS:
                case DalritorExpression.OP_DATETIME_ADDYEARS_LARGE:
                    return new DateTimeAddYearsFunction(Visit(context.from), Visit(context.interval), context.defaultValueExpr != null ? Visit(context.defaultValueExpr) : new ConstantExpression(0))
                    {
                        Position = SetPosition(context)
                    };

                default:
                    return base.VisitDateTimeAddIntExpression(context);
            }
        }

        public override Expression VisitDateTimeAddAnyExpression(DalritorExpression.DateTimeAddAnyExpressionContext context)
        {
            switch (context.op.Type)
            {
                case DalritorExpression.OP_DATETIME_ADD:
                case DalritorExpression.OP_DATETIME_ADD_LARGE:
                    // Adding a duration and adding a years duration share one rule; the operator
                    // token alone decides which node receives the two operands.
                    return new DateTimeAddDurationFunction(Visit(context.first), Visit(context.secondAny))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_DATETIME_DURATION_ADD_YEARS:
                case DalritorExpression.OP_DATETIME_DURATION_ADD_YEARS_LARGE:
                    return new DateTimeAddYearsDurationExpression(Visit(context.first), Visit(context.secondAny))
                    {
                        Position = SetPosition(context)
                    };

                default:
                    return base.VisitDateTimeAddAnyExpression(context);
            }
        }

        public override Expression VisitDateTimeAddTimeSpanExpression(DalritorExpression.DateTimeAddTimeSpanExpressionContext context)
        {
            // The time span operand is passed second, after the date.
            return new DateTimeAddTimeIntervalFunction(Visit(context.first), Visit(context.secondTimeSpan))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitDateTimeAddNumberExpression(DalritorExpression.DateTimeAddNumberExpressionContext context)
        {
            // The number operand of this rule goes to the workday-adding node.
            return new DateTimeAddWorkdaysFunction(Visit(context.first), Visit(context.secondNumber))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitDateTimeIntTwoParams(DalritorExpression.DateTimeIntTwoParamsContext context)
        {
            // Each between-function has its own node; both operands are visited in source order,
            // first then second.
            switch (context.op.Type)
            {
                case DalritorExpression.OP_DATETIME_DAYSBETWEEN:
                case DalritorExpression.OP_DATETIME_DAYSBETWEEN_LARGE:
                    return new DateTimeDayCountFunction(Visit(context.first), Visit(context.second))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_DATETIME_HOURSBETWEEN:
                case DalritorExpression.OP_DATETIME_HOURSBETWEEN_LARGE:
                    return new DateTimeHourCountFunction(Visit(context.first), Visit(context.second))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_DATETIME_WORKDAYSBETWEEN:
                case DalritorExpression.OP_DATETIME_WORKDAYSBETWEEN_LARGE:
                    return new DateTimeWorkdayCountFunction(Visit(context.first), Visit(context.second))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_DATETIME_YEARSBETWEEN:
                case DalritorExpression.OP_DATETIME_YEARSBETWEEN_LARGE:
                    return new DateTimeYearsCountFunction(Visit(context.first), Visit(context.second))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_DATETIME_MONTHSBETWEEN:
                case DalritorExpression.OP_DATETIME_MONTHSBETWEEN_LARGE:
                    return new DateTimeMonthsCountFunction(Visit(context.first), Visit(context.second))
                    {
                        Position = SetPosition(context)
                    };

                default:
                    return base.VisitDateTimeIntTwoParams(context);
            }
        }

        public override Expression VisitDateTimeTimeSpanTwoParams(DalritorExpression.DateTimeTimeSpanTwoParamsContext context)
        {
            // The span variants mirror the integer ones but use separate node types.
            switch (context.op.Type)
            {
                case DalritorExpression.OP_DATETIME_DAYSSPANBETWEEN:
                case DalritorExpression.OP_DATETIME_DAYSSPANBETWEEN_LARGE:
                    return new DateTimeDayCountSpanFunction(Visit(context.first), Visit(context.second))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_DATETIME_SPAN_BETWEEN:
                case DalritorExpression.OP_DATETIME_SPAN_BETWEEN_LARGE:
                    return new DateTimeDifferenceFunction(Visit(context.first), Visit(context.second))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_DATETIME_WORKDAYSSPANBETWEEN:
                case DalritorExpression.OP_DATETIME_WORKDAYSSPANBETWEEN_LARGE:
                    return new DateTimeWorkdayCountSpanFunction(Visit(context.first), Visit(context.second))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_DATETIME_YEARSSPANBETWEEN:
                case DalritorExpression.OP_DATETIME_YEARSSPANBETWEEN_LARGE:
                    return new DateTimeYearsCountSpanFunction(Visit(context.first), Visit(context.second))
                    {
                        Position = SetPosition(context)
                    };

                default:
                    return base.VisitDateTimeTimeSpanTwoParams(context);
            }
        }

        #endregion

        #region file

        public override Expression VisitFileAuthor(DalritorExpression.FileAuthorContext context)
        {
            // Each file function wraps one visited operand in its own node; the six file overrides
            // differ only in the node type.
            return new FileAuthorExpression(Visit(context.expression()))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitFileCreatedAt(DalritorExpression.FileCreatedAtContext context)
        {
            return new FileCreatedAtExpression(Visit(context.expression()))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitFileExtension(DalritorExpression.FileExtensionContext context)
        {
            return new FileExtensionExpression(Visit(context.expression()))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitFileMimeType(DalritorExpression.FileMimeTypeContext context)
        {
            return new FileMimeTypeExpression(Visit(context.expression()))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitFileName(DalritorExpression.FileNameContext context)
        {
            return new FileNameExpression(Visit(context.expression()))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitFileSize(DalritorExpression.FileSizeContext context)
        {
            return new FileSizeExpression(Visit(context.expression()))
            {
                Position = SetPosition(context)
            };
        }

        #endregion

        public override Expression VisitFromModel(DalritorExpression.FromModelContext context)
        {
            // Checked in order: entity property, then function container, then property type as
            // the fallback; the first present child is the only one visited.
            if (context.entityProperty() != null)
                return new FromModelFunction(Visit(context.entityProperty()))
                {
                    Position = SetPosition(context)
                };

            if (context.function_container() != null)
                return new FromModelFunction(Visit(context.function_container()))
                {
                    Position = SetPosition(context)
                };

            return new FromModelFunction(Visit(context.propertyType()))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitIfFunction(DalritorExpression.IfFunctionContext context)
        {
            // The function form builds the same IfFunction node as the ?: operator.
            return new IfFunction(Visit(context.condition), Visit(context.ifStatment), Visit(context.elseStatement))
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Функция проверки вхождения значения в список
        /// </summary>
        /// <param name="context">Информация об объявлении функции проверки вхождения значения в список</param>
        public override Expression VisitInList(DalritorExpression.InListContext context)
        {
            // The list part is a multiExpression child, visited as a whole rather than element by
            // element here.
            return new InListFunction(Visit(context.expression()), Visit(context.multiExpression()))
            { Position = SetPosition(context) };
        }

        /// <summary>
        /// Функция проверки, входит ли пользователь в заданную роль
        /// </summary>
        /// <param name="context">Информация об объявлении функции, анализирующей вхождения пользователя в заданную роль</param>
        public override Expression VisitIsUserInRole(DalritorExpression.IsUserInRoleContext context)
        {
            // User and role are visited in that order and passed in the same order.
            return new IsUserInRoleFunction(Visit(context.user), Visit(context.role))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitDateTimeFloatOneParam(DalritorExpression.DateTimeFloatOneParamContext context)
        {
            // The single operand becomes a DurationToSecondsExpression.
            return new DurationToSecondsExpression(Visit(context.expression()))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitDateTimeIntOneParam(DalritorExpression.DateTimeIntOneParamContext context)
        {
            switch (context.op.Type)
            {
                case DalritorExpression.OP_DATETIME_DAY:
                case DalritorExpression.OP_DATETIME_DAY_LARGE:
                    return new DateTimeDayFunction(Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_DATETIME_MONTH:
                case DalritorExpression.OP_DATETIME_MONTH_LARGE:
                    return new DateTimeMonthFunction(Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_DATETIME_YEAR:
                case DalritorExpression.OP_DATETIME_YEAR_LARGE:
                    return new DateTimeYearFunction(Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                default:
                    return base.VisitDateTimeIntOneParam(context);
            }
        }

        public override Expression VisitDateTimeDate(DalritorExpression.DateTimeDateContext context)
        {
            return new DateTimeDateFunction(Visit(context.expression()))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitDateTimeDateOneParam(DalritorExpression.DateTimeDateOneParamContext context)
        {
            // Each first-date and last-date function is matched by a single token type, without a
            // second spelling.
            switch (context.op.Type)
            {
                case DalritorExpression.OP_DATETIME_FIRSTDATEOFMONTH:
                    return new DateTimeFirstDateOfMonthFunction(Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_DATETIME_FIRSTDATEOFQUARTER:
                    return new DateTimeFirstDateOfQuarterFunction(Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_DATETIME_FIRSTDATEOFYEAR:
                    return new DateTimeFirstDateOfYearFunction(Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_DATETIME_LASTDATEOFMONTH:
                    return new DateTimeLastDateOfMonthFunction(Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_DATETIME_LASTDATEOFQUARTER:
                    return new DateTimeLastDateOfQuarterFunction(Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_DATETIME_LASTDATEOFYEAR:
                    return new DateTimeLastDateOfYearFunction(Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                default:
                    return base.VisitDateTimeDateOneParam(context);
            }
        }

        #region math

        public override Expression VisitMathOneParam(DalritorExpression.MathOneParamContext context)
        {
            // Absolute value and sign share one rule, each reached by two token types.
            switch (context.op.Type)
            {
                case DalritorExpression.OP_MATH_ABS:
                case DalritorExpression.OP_MATH_ABS_LARGE:
                    return new MathAbsFunction(Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_MATH_SIGN:
                case DalritorExpression.OP_MATH_SIGN_LARGE:
                    return new MathSignFunction(Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                default:
                    return base.VisitMathOneParam(context);
            }
        }

        public override Expression VisitMathTwoParams(DalritorExpression.MathTwoParamsContext context)
        {
            // Two-argument max and min keep their operands in source order.
            switch (context.op.Type)
            {
                case DalritorExpression.OP_MATH_MAX:
                case DalritorExpression.OP_MATH_MAX_LARGE:
                    return new MathMaxFunction(Visit(context.first), Visit(context.second))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_MATH_MIN:
                case DalritorExpression.OP_MATH_MIN_LARGE:
                    return new MathMinFunction(Visit(context.first), Visit(context.second))
                    {
                        Position = SetPosition(context)
                    };

                default:
                    return base.VisitMathTwoParams(context);
            }
        }

        public override Expression VisitMathMod(DalritorExpression.MathModContext context)
        {
            // Builds the same MathModFunction node as the % operator in the multiplicative rule.
            return new MathModFunction(Visit(context.first), Visit(context.second))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitMathRound(DalritorExpression.MathRoundContext context)
        {
            return new MathRoundFunction(Visit(context.expression()))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitMathPower(DalritorExpression.MathPowerContext context)
        {
            return new MathPowerFunction(Visit(context.first), Visit(context.second))
            {
                Position = SetPosition(context)
            };
        }

        #endregion

        public override Expression VisitNotNull(DalritorExpression.NotNullContext context)
        {
            return new NotNullFunction(Visit(context.expression()))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitNullCoalescing(DalritorExpression.NullCoalescingContext context)
        {
            // Function form of ??, producing the same NullCoalescingFunction node as the operator.
            return new NullCoalescingFunction(Visit(context.first), Visit(context.second))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitNullFunction(DalritorExpression.NullFunctionContext context)
        {
            // Unlike the placeholders made for missing optional arguments, an explicit null
            // function call keeps its Position.
            return new NullFunction()
            {
                Position = SetPosition(context)
            };
        }

        /// <summary>
        /// Объявление типа объекта
        /// </summary>
        public override Expression VisitGetObjectType(DalritorExpression.GetObjectTypeContext context)
        {
            return new ObjectTypeFunction()
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitPattern(DalritorExpression.PatternContext context)
        {
            var content = new List<Expression>();
            // Every direct child of patternContent is visited in order and its result kept, so the
            // content array has one entry per child.
            for (int i = 0; i < context.patternContent().ChildCount; i++)
            {
                var child = Visit(context.patternContent().GetChild(i));
                content.Add(child);
            }
            return new PatternFunction(content.ToArray())
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitPatternString(DalritorExpression.PatternStringContext context)
        {
            // Unlike VisitStringConstant, the token text is kept with its quotes and escapes
            // untouched.
            return new ConstantExpression(context.STRING().GetText())
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitPatternExpression(DalritorExpression.PatternExpressionContext context)
        {
            // A pattern placeholder adds no node: the inner entity property node is returned
            // directly.
            return Visit(context.entityProperty());
        }

        public override Expression VisitPropertyType(DalritorExpression.PropertyTypeContext context)
        {
            return new PropertyTypeFunction(Visit(context.entityProperty()))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitStringConcatWithDelimeter(DalritorExpression.StringConcatWithDelimeterContext context)
        {
            // The three values are visited and passed in the order value1, value2, value3.
            return new StringConcatWithDelimeterExpression(Visit(context.value1), Visit(context.value2), Visit(context.value3))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitStringLeftChars(DalritorExpression.StringLeftCharsContext context)
        {
            // Takes the string and the character count, visited in that order; StringRightChars
            // below has the same shape.
            return new StringLeftChars(Visit(context.value), Visit(context.chars))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitStringFormat(DalritorExpression.StringFormatContext context)
        {
            // The value comes first, then the format expression.
            return new StringFormatFunction(Visit(context.value), Visit(context.format))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitStringTrimRight(DalritorExpression.StringTrimRightContext context)
        {
            return new StringTrimRightFunction(Visit(context.value), Visit(context.symbolToTrim))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitStringRightChars(DalritorExpression.StringRightCharsContext context)
        {
            return new StringRightChars(Visit(context.value), Visit(context.chars))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitStringOneParamStringFunction(DalritorExpression.StringOneParamStringFunctionContext context)
        {
            // Lower-case and upper-case conversion are each reached by one token type.
            switch (context.op.Type)
            {
                case DalritorExpression.OP_STRING_LCASE:
                    return new StringToLowerFunction(Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_STRING_UCASE:
                    return new StringToUpperFunction(Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                default:
                    return base.VisitStringOneParamStringFunction(context);
            }
        }

        public override Expression VisitStringOneParamIntFunction(DalritorExpression.StringOneParamIntFunctionContext context)
        {
            // This rule has a single meaning, so the length node is always built.
            return new StringLengthFunction(Visit(context.expression()))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitStringSubstringIndex(DalritorExpression.StringSubstringIndexContext context)
        {
            return new StringSubstringIndex(Visit(context.value), Visit(context.substring))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitSwitchFunction(DalritorExpression.SwitchFunctionContext context)
        {
            // The case list is built by a direct call, so it is always a MultyListExpression of
            // visited cases, followed by the default value.
            return new SwitchFunction(Visit(context.value), VisitMultiCaseList(context.multiCaseList()), Visit(context.defaultValueExpr))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitSwitchSearchFunction(DalritorExpression.SwitchSearchFunctionContext context)
        {
            // Without a switched value, only the case list and the default are passed.
            return new SwitchSearchFunction(VisitMultiCaseList(context.multiCaseList()), Visit(context.defaultValueExpr))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitMultiCaseList(DalritorExpression.MultiCaseListContext context)
        {
            // Each case is visited in source order, and the list keeps that order.
            return new MultyListExpression(context._cases.Select(Visit).ToArray())
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitCaseFunctionOld(DalritorExpression.CaseFunctionOldContext context)
        {
            // The old case form pairs one option with one result.
            return new CaseFunction(Visit(context.option), Visit(context.result))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitCaseFunctionNew(DalritorExpression.CaseFunctionNewContext context)
        {
            // The new form allows several options for one result; they are wrapped in a
            // MultyListExpression that gets no Position of its own.
            return new CaseFunction(new MultyListExpression(context._cases.Select(Visit).ToArray()), Visit(context.result))
            {
                Position = SetPosition(context)
            };
        }

        public override Expression VisitTimeSpanOneParamFunction(DalritorExpression.TimeSpanOneParamFunctionContext context)
        {
            // Days, hours, minutes and seconds of a time span are each reached by two token types.
            switch (context.op.Type)
            {
                case DalritorExpression.OP_TIMESPAN_DAYS:
                case DalritorExpression.OP_TIMESPAN_DAYS_LARGE:
                    return new TimeSpanDaysFunction(Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_TIMESPAN_HOURS:
                case DalritorExpression.OP_TIMESPAN_HOURS_LARGE:
                    return new TimeSpanHoursFunction(Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_TIMESPAN_MINUTES:
                case DalritorExpression.OP_TIMESPAN_MINUTES_LARGE:
                    return new TimeSpanMinutesFunction(Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                case DalritorExpression.OP_TIMESPAN_SECONDS:
                case DalritorExpression.OP_TIMESPAN_SECONDS_LARGE:
                    return new TimeSpanSecondsFunction(Visit(context.expression()))
                    {
                        Position = SetPosition(context)
                    };

                default:
                    return base.VisitTimeSpanOneParamFunction(context);
            }
        }

        public override Expression VisitToString(DalritorExpression.ToStringContext context)
        {
            // Wraps the visited operand in a ToStringFunction.
            return new ToStringFunction(Visit(context.expression()))
            {
                Position = SetPosition(context)
            };
        }

        #endregion
        #endregion
        #endregion
    }
}
