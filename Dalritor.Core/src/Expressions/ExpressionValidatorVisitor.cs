/*
 * Checks an expression tree for semantic problems against an EntityTypeContext and collects every
 * finding as an ExpressionError with a source and a level, rather than stopping at the first one.
 * Many Visit overloads compute operand types with GetExpressionType and intersect the required and
 * actual types with the & operator. They report a mismatch when ExpressionType.IsEmpty holds for
 * that intersection; an operand that passes is then descended into with Accept. Operands that are
 * evaluated against another type, such as list items, array elements or a child entity type, get a
 * fresh visitor built on a new context, because the context held here is never replaced. IsCorrect
 * lets several overloads skip their compatibility checks once an operand has already produced an
 * Error or Critical finding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions.Wrappers;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Extensions;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;

namespace Dalritor.Core.Expressions
{
    /// <summary>
   /// Посетитель, вычислить типы выражения для заданных контекстов
   /// </summary>
   /// <remarks>
   /// Параметры контекста не изменяется, значит все вызванные полиморфные функции
   /// должны изменять контест для себя и своих параметров
   /// </remarks>
    public class ExpressionValidatorVisitor: VisitorBase<List<ExpressionError>>
    {
        /// <summary>
        /// Контекст типов
        /// </summary>
        private readonly EntityTypeContext _typeContext;
        
        /// <summary>
        /// Менеджер сущностей
        /// </summary>
        private readonly IEntityManager _entityManager;
        
        /// <summary>
        /// Passed on unchanged to every nested visitor and to the Validate call of constant
        /// wrappers; no check in this class reads it directly.
        /// </summary>
        private readonly IEntityIconTable _entityIconTable;
        /// <summary>
        /// Stores the three dependencies without null checks. Every check reads the type context,
        /// and the entity manager serves both type computation and the entity lookups for constant
        /// identifiers.
        /// </summary>
        public ExpressionValidatorVisitor(EntityTypeContext typeContext, IEntityManager entityManager, IEntityIconTable entityIconTable)
        {
            _typeContext = typeContext;
            _entityManager = entityManager;
            _entityIconTable = entityIconTable;
        }

        /// <summary>
        /// A new list on each access, so a caller that appends to the default cannot affect another
        /// result.
        /// </summary>
        public override List<ExpressionError> Default => new List<ExpressionError>();

        /// <summary>
        /// Concat builds a fresh list and leaves both inputs untouched. For an aggregation of [a]
        /// and a next of [b, c], the result is [a, b, c] in that order.
        /// </summary>
        public override List<ExpressionError> Aggregate(List<ExpressionError> aggregation, List<ExpressionError> next)
        {
            return aggregation.Concat(next).ToList();
        }

        /// <summary>
        /// Descends into nothing: a node routed here yields an empty list. Subexpressions are
        /// checked only where an override below calls Accept on them itself.
        /// </summary>
        public override List<ExpressionError> VisitChildren(Expression expression)
        {
            return new List<ExpressionError>();
        }

        public override List<ExpressionError> Visit(AggregatePropertyArgumentExpression node)
        {
            var result = new List<ExpressionError>();

            // The property is checked only once the type resolves. An unknown TypeName therefore
            // produces exactly one error, and PropertyName is not looked at.
            var type = _typeContext.Model.GetEntityType(node.TypeName);
            if (type == null)
            {
                result.Add(new ExpressionError(ExpressionErrorSource.Semantic,
                    $"Для операции AggregatePropertyArgument параметра TypeName ({node.TypeName}) не соотвествует ни одному типу в модели данных",
                    node.Position));
            }
            else if (type.GetProperty(node.PropertyName) == null)
            {
                result.Add(new ExpressionError(ExpressionErrorSource.Semantic,
                    $"Для операции AggregatePropertyArgument параметра PropertyName ({node.PropertyName}) не соотвествует ни одному из свойств модели данных",
                    node.Position));
            }

            return result;
        }

        public override List<ExpressionError> Visit(AggregateTypeArgumentExpression node)
        {
            var result = new List<ExpressionError>();

            // Only checks that the named type exists in the model, so this adds one error at most.
            var type = _typeContext.Model.GetEntityType(node.Argument);
            if (type == null)
            {
                result.Add(new ExpressionError(ExpressionErrorSource.Semantic,
                    $"Для операции AggregateTypeArgument параметра Argument ({node.Argument}) не соотвествует ни одному типу в модели данных",
                    node.Position));
            }

            return result;
        }

        public override List<ExpressionError> Visit(ArrayContainerPropertyExpression node)
        {
            // A non-empty FieldName turns the node into an ordinary property reference, which is
            // validated by the EntityPropertyExpression rules instead of by Level.
            if (!string.IsNullOrEmpty(node.FieldName))
            {
                return Visit((EntityPropertyExpression) node);
            }

            var result = new List<ExpressionError>();

            // With no FieldName, the node must reach an array container through Level; a null
            // result from the context means that level cannot be resolved.
            var type = _typeContext.ArrayContainerOrNull(node.Level);

            if (type == null)
            {
                result.Add(new ExpressionError(ExpressionErrorSource.Semantic,
                    $"Для выражения ArrayContainerProperty задан параметр Level ({node.Level}), по которому не может быть вычислен тип.",
                    node.Position));
            }

            return result;
        }

        public override List<ExpressionError> Visit(ArrayContainsFunction node)
        {
            var result = new List<ExpressionError>();

            // ArrayType holds the element types of an array-typed expression and is null when the
            // property is not an array at all.
            var arrayTypes = node.Property.GetExpressionType(_typeContext, _entityManager).ArrayType;

            if (arrayTypes == null)
            {
                result.Add(new ExpressionError(ExpressionErrorSource.Semantic,
                    $"Для операции ArrayContains свойство Property ({node.Property}) не является массивом",
                    node.Property.Position));
            }
            else
            {
                // Passes when the type of Value shares at least one type with the element types;
                // only a fully disjoint pair is reported.
                if (ExpressionType.IsEmpty(node.Value.GetExpressionType(_typeContext, _entityManager) & arrayTypes))
                {
                    result.Add(new ExpressionError(ExpressionErrorSource.Semantic,
                        $"Для операции ArrayContains тип массивного параметра Property ({node.Property})[{arrayTypes.GetCaption()}] не совпадает с типом параметра Value ({node.Value})[{node.Value.GetExpressionType(_typeContext, _entityManager).GetCaption()}]",
                        node.Position));
                }
            }

            // The generic per-argument checks run whatever the outcome above, and their errors
            // follow the array-specific ones.
            result.AddRange(Visit((FunctionExpression) node));

            return result;
        }

        public override List<ExpressionError> Visit(ArrayEntityPropertyExpression node)
        {
            var result = new List<ExpressionError>();

            // A property missing from This is not reported here; only an existing property that is
            // not array-typed is reported.
            var arrayProperty = _typeContext.This.GetProperty(node.ArrayPropertyName);
            if (arrayProperty != null && !arrayProperty.IsArrayTypeProperty())
            {
                result.Add(new ExpressionError(ExpressionErrorSource.Semantic,
                    $"Для выражения ArrayEntityProperty задан параметр ArrayPropertyName ({node.ArrayPropertyName}), который указывает на свойство, не являющееся массивом.",
                    node.Position));
            }

            // Without an item property, the node names the array property itself and falls back to
            // the plain property rules, keeping any error already found above.
            if (string.IsNullOrEmpty(node.ItemPropertyName))
            {
                result.AddRange(Visit((EntityPropertyExpression) node));
                return result;
            }

            // The item type must resolve before the item property can be looked up. On failure the
            // method returns at once, and ItemPropertyName is not checked.
            if (node.GetListItemType(_typeContext.This) == null)
            {
                result.Add(new ExpressionError(ExpressionErrorSource.Semantic,
                    $"Для выражения ArrayEntityProperty задан параметр ArrayPropertyName ({node.ArrayPropertyName}) который не может быть вычислен относительно передаваемого контекста. Тип в контексте {_typeContext.Container.GetCaption()}({_typeContext.Container}).",
                    node.Position));
                return result;
            }

            // The item property is resolved on the item type reached through ArrayPropertyName. A
            // failure adds one error and ends the method.
            if (node.GetProperty(_typeContext.This) == null)
            {
                result.Add(new ExpressionError(ExpressionErrorSource.Semantic,
                    $"Для выражения ArrayEntityProperty задан параметр ItemPropertyName ({node.ItemPropertyName}) который не может быть вычислен относительно передаваемого контекста. Тип в контексте {_typeContext.Container.GetCaption()}({_typeContext.Container}).",
                    node.Position));
                return result;
            }

            return result;
        }

        public override List<ExpressionError> Visit(ArrayIntersectExtractFunction node)
        {
            var result = new List<ExpressionError>();

            // Both element-type sets come from ArrayType, and an error is raised only when they
            // have no type in common.
            ExpressionType arrayTypes1 = node.Array1.GetExpressionType(_typeContext, _entityManager).ArrayType;
            ExpressionType arrayTypes2 = node.Array2.GetExpressionType(_typeContext, _entityManager).ArrayType;

            if (ExpressionType.IsEmpty(arrayTypes1 & arrayTypes2))
            {
                result.Add(new ExpressionError(ExpressionErrorSource.Semantic,
                    $"Для операции ArrayIntersectExtractFunction тип массивного параметра Array1 ({node.Array1})[{arrayTypes1.GetCaption()}] не свпадает с типом массивного свойства Array2 ({node.Array2})[{arrayTypes2.GetCaption()}] ",
                    node.Position));
            }

            // The checks of the ArrayIntersectFunction overload are appended after this method's
            // own mismatch error.
            result.AddRange(Visit((ArrayIntersectFunction) node));

            return result;
        }

        public override List<ExpressionError> Visit(ArrayIntersectNotEmptyFunction node)
        {
            var result = new List<ExpressionError>();

            // The null-conditional captions in the message leave the brackets empty when an
            // argument is not an array and its ArrayType is null.
            ExpressionType arrayTypes1 = node.Array1.GetExpressionType(_typeContext, _entityManager).ArrayType;

            if (ExpressionType.IsEmpty(node.Array2.GetExpressionType(_typeContext, _entityManager).ArrayType & arrayTypes1))
            {
                result.Add(new ExpressionError(ExpressionErrorSource.Semantic,
                    $"Для операции ArrayIntersectNotEmpty тип параметра Array1 ({node.Array1})[{arrayTypes1?.GetCaption()}] не совпадает с типом параметра Array2 ({node.Array2})[{node.Array2.GetExpressionType(_typeContext, _entityManager).ArrayType?.GetCaption()}]",
                    node.Position));
            }

            result.AddRange(Visit((ArrayIntersectFunction) node));

            return result;
        }

        public override List<ExpressionError> Visit(ArrayIntersectSizeFunction node)
        {
            var result = new List<ExpressionError>();

            // Uses the same element-type overlap test as ArrayIntersectNotEmpty, followed by the
            // shared ArrayIntersectFunction checks.
            ExpressionType arrayTypes1 = node.Array1.GetExpressionType(_typeContext, _entityManager).ArrayType;
            if (ExpressionType.IsEmpty(node.Array2.GetExpressionType(_typeContext, _entityManager).ArrayType & arrayTypes1))
            {
                result.Add(new ExpressionError(ExpressionErrorSource.Semantic,
                    $"Для операции ArrayIntersectNotEmpty тип параметра Array1 ({node.Array1})[{arrayTypes1?.GetCaption()}] не совпадает с типом параметра Array2 ({node.Array2})[{node.Array2.GetExpressionType(_typeContext, _entityManager).ArrayType?.GetCaption()}]",
                    node.Position));
            }

            result.AddRange(Visit((ArrayIntersectFunction) node));

            return result;
        }

        /// <summary>
        /// Checks the arguments one by one in different contexts. Argument 0 is checked against the
        /// current context, and every later argument against a context built from the element
        /// entity type given by node.Type. With three arguments, argument 0 is checked in the outer
        /// context and arguments 1 and 2 in the element context.
        /// </summary>
        public override List<ExpressionError> Visit(CreateArrayByConditionFunction node)
        {
            var result = new List<ExpressionError>();

            for (var i = 0; i < node.Arguments.Length; i++)
            {
              var arg = node.Arguments[i];

              EntityTypeContext currentContext;
              if (i == 0)
                  currentContext = _typeContext;
              else
              {
                  // Re-evaluated on each iteration from i = 1. When Type does not resolve to an
                  // entity type, one error is recorded at the argument and the loop ends, so no
                  // later argument is checked.
                  var type = node.Type.GetExpressionType(_typeContext, _entityManager).GetEntityType();
                  if (type == null)
                  {
                      result.Add(
                        new ExpressionError(ExpressionErrorSource.Semantic,
                          $"Для операции {node.GetType().GetProperty("OperationCode").GetValue(this, null)} указан некорректный тип элементов массива",
                          node.Arguments[i].Position));
                      break;
                  }

                  // The element context is built from the element type together with the current
                  // context.
                  currentContext = new EntityTypeContext(type, _typeContext);
              }

              var parameterExpressionType = node.GetParameterExpressionType(i, currentContext);
              // An argument is descended into only when its type fits. A mismatched argument gets
              // the mismatch error alone, without any errors from inside it.
              if (ExpressionType.IsEmpty(parameterExpressionType & arg.GetExpressionType(currentContext, _entityManager)))
              {
                result.Add(
                  new ExpressionError(ExpressionErrorSource.Semantic,
                    $"Для операции {node.GetType().GetProperty("OperationCode").GetValue(this, null)} тип {i} параметра ({arg})[{arg.GetExpressionType(currentContext, _entityManager).GetCaption()}], а должен быть [{parameterExpressionType.GetCaption()}]",
                    node.Arguments[i].Position));
              }
              else
                  result.AddRange(arg.Accept(new ExpressionValidatorVisitor(currentContext, _entityManager, _entityIconTable)));
            }

            return result;
        }

        /// <summary>
        /// Every argument is typed in the current context, and exactly one branch applies to each:
        /// empty argument, type mismatch, or recursion with this same visitor.
        /// </summary>
        public override List<ExpressionError> Visit(FunctionExpression node)
        {
            var result = new List<ExpressionError>();

            for (var i = 0; i < node.Arguments.Length; i++)
            {
                var arg = node.Arguments[i];
                // Expected types come from the node by index, so each argument position can
                // require a different type.
                var parameterExpressionType = node.GetParameterExpressionType(i, _typeContext);

                // An empty argument is reported at the function's own position, whereas a type
                // mismatch below is reported at the argument's position.
                if (arg.IsEmpty())
                {
                    result.Add(
                        new ExpressionError(ExpressionErrorSource.Semantic,
                            $"Для операции {node.GetType().GetProperty("OperationCode").GetValue(this, null)} тип {i} параметра не может быть пустым.",
                            node.Position));
                }
                else if (ExpressionType.IsEmpty(parameterExpressionType & arg.GetExpressionType(_typeContext, _entityManager)))
                {
                    result.Add(
                        new ExpressionError(ExpressionErrorSource.Semantic,
                            $"Для операции {node.GetType().GetProperty("OperationCode").GetValue(this, null)} тип {i} параметра ({arg})[{arg.GetExpressionType(_typeContext, _entityManager).GetCaption()}], а должен быть [{parameterExpressionType.GetCaption()}]",
                            arg.Position));
                }
                else
                    result.AddRange(arg.Accept(this));
            }

            return result;
        }

        /// <summary>
        /// Both operands are typed and validated first, Value1 then Value2, so their errors come
        /// before any mismatch reported for the operation.
        /// </summary>
        public override List<ExpressionError> Visit(OperationExpression node)
        {
            var result = new List<ExpressionError>();

            // The type is captured before descending, and the mismatch message below reuses it
            // rather than computing it again.
            ExpressionType value1ReqExpressionType = node.Value1.GetExpressionType(_typeContext, _entityManager);
            result.AddRange(node.Value1.Accept(this));

            ExpressionType value2ReqExpressionType = node.Value2.GetExpressionType(_typeContext, _entityManager);
            result.AddRange(node.Value2.Accept(this));

            // At this point result holds only operand findings. If any of them is Error or
            // Critical, the compatibility check is skipped, so a faulty operand is reported only
            // through its own errors.
            if (!IsCorrect(result))
                return result;

            // GetShouldCheckTypes compares the two operand types and sets the out flag when a
            // mismatch must be reported. It also returns a type whose IsDataType chooses the
            // level: Warning when it is a data type, Error otherwise.
            ExpressionType value3ReqExpressionType = node.GetShouldCheckTypes(_typeContext, value1ReqExpressionType, value2ReqExpressionType, out var shouldCheckTypes);

            if (shouldCheckTypes)
            {
                result.Add(
                    new ExpressionError(ExpressionErrorSource.Semantic,
                        $"Для операции {node.GetType().GetProperty("OperationCode").GetValue(this, null)} тип параметра Value1 ({node.Value1})[{value1ReqExpressionType.GetCaption()}] не совпадает с типом параметра Value2({node.Value2})[{value2ReqExpressionType.GetCaption()}]",
                        node.Position, value3ReqExpressionType.IsDataType ? ValidationResultLevel.Warning : ValidationResultLevel.Error));
            }

            return result;
        }

        /// <summary>
        /// Value is validated in the current context. node.Type names a child type whose entity
        /// type must equal the entity type of Value or inherit from it. When it does neither, only
        /// that error is added, and neither Type nor Property is validated.
        /// </summary>
        public override List<ExpressionError> Visit(ValueFromChildFunction node)
        {
            var result = new List<ExpressionError>();

            result.AddRange(node.Value.Accept(this));
            ExpressionType valueReqExpressionType = node.Value.GetExpressionType(_typeContext, _entityManager);

            ExpressionType reqExpressionType = node.Type.GetExpressionType(_typeContext, _entityManager);

            // Example: Value typed as Base and Type naming Derived, where Derived inherits from
            // Base, passes this test; a Type naming an unrelated entity type fails it.
            if (valueReqExpressionType.GetEntityType() != reqExpressionType.GetEntityType() && !reqExpressionType.GetEntityType().InheritsFrom(valueReqExpressionType.GetEntityType()))
            {
                result.Add(
                    new ExpressionError(ExpressionErrorSource.Semantic,
                        $"Для операции ValueFromChild тип {reqExpressionType.GetEntityType().GetCaption()} не наследуется от {valueReqExpressionType.GetEntityType().GetCaption()}",
                        node.Position));
                
            }
            else
            {
                // Equal types pass, with only a Performance warning.
                if (reqExpressionType.GetEntityType() == valueReqExpressionType.GetEntityType())
                {
                    result.Add(
                        new ExpressionError(ExpressionErrorSource.Performance,
                            $"Для операции ValueFromChild указан дочерний тип, который совпадает с типом выражения.",
                            node.Position, ValidationResultLevel.Warning));
                }

                result.AddRange(node.Type.Accept(this));

                // The Property is resolved against the child type in a context built from that
                // type alone, with no outer context passed in.
                var childTypeContext = new EntityTypeContext(reqExpressionType.GetEntityType());
                result.AddRange(
                    node.Property.Accept(new ExpressionValidatorVisitor(childTypeContext, _entityManager, _entityIconTable)));
            }

            return result;
        }

        public override List<ExpressionError> Visit(CreateReferencedListFunction node)
        {
            // The deprecation note is at Info level, which IsCorrect ignores, so it never
            // suppresses the type checks of an enclosing node.
            List<ExpressionError> result = base.Visit(node);

            result.Add(
                new ExpressionError(ExpressionErrorSource.Obsolete,
                    "Функция CreateReferencedListFunction не рекомендуется для использования.", node.Position,
                    ValidationResultLevel.Info));

            return result;
        }

        public override List<ExpressionError> Visit(CreateSiblingListFunction node)
        {
            // Same pattern as CreateReferencedListFunction: the base results followed by one Info
            // note.
            List<ExpressionError> result = base.Visit(node);

            result.Add(
                new ExpressionError(ExpressionErrorSource.Obsolete,
                    "Функция CreateSiblingListFunction не рекомендуется для использования.", node.Position,
                    ValidationResultLevel.Info));

            return result;
        }

        public override List<ExpressionError> Visit(CreateListBaseFunction node)
        {
            var result = new List<ExpressionError>();

            // ListDefinition is checked in the current context, while Condition is checked against
            // the list item types. When those item types cannot be computed, Condition is not
            // checked at all.
            result.AddRange(node.ListDefinition.Accept(this));

            var listItemTypes = node.GetListItemTypes(_typeContext, _entityManager);
            if (listItemTypes != null)
            {
                result.AddRange(node.Condition.Accept(new ExpressionValidatorVisitor(listItemTypes,  _entityManager, _entityIconTable)));
            }

            // Only a constant, non-empty string is inspected; any other ChildTypes expression is
            // left unchecked here. Entries are split on ";" with empty entries dropped, so "A;;B"
            // checks A and B, and each unknown name adds its own error at the constant's position.
            if (node.ChildTypes is ConstantExpression childTypesExp && string.IsNullOrEmpty(childTypesExp.Value as string) == false)
            {
                var groups = ((string)childTypesExp.Value).Split(";", StringSplitOptions.RemoveEmptyEntries);
                foreach (string type in groups)
                {
                    // Each name is looked up exactly as split, without trimming, so "A; B" checks
                    // " B" with its leading space.
                    var childType = _typeContext.Model.GetEntityType(type);
                    if (childType == null)
                        result.Add(
                            new ExpressionError(ExpressionErrorSource.Semantic,
                                $"Для операции {node.GetType().Name} в дочерних типах задан тип {type} который отсутсвует в модели данных",
                                childTypesExp.Position));
                }
            }

            if (node.Sorting is ConstantExpression sortingExp && string.IsNullOrEmpty(sortingExp.Value as string) == false)
            {
                // The item type here comes from This, not from the list item types used for
                // Condition. When it is null the method returns, and the early return skips
                // nothing else because sorting is the last check.
                var listItemType = node.GetListItemType(_typeContext.This);
                if (listItemType == null)
                    return result;

                // Each ";" entry holds a property name and an optional "-" sort marker, so only
                // the first part of an entry is a property name; for "Name-Desc;Date" they are
                // Name and Date.
                foreach (var rule in ((string)sortingExp.Value).Split(';'))
                {
                    // The split above keeps empty entries, so an entry that yields no parts is
                    // skipped instead of being looked up.
                    var props = rule.SplitAndTrim("-");
                    if (props.Length == 0)
                        continue;

                    // Every sort error points at the Sorting expression as a whole, not at the
                    // entry that failed.
                    if (listItemType.GetProperty(props[0]) == null)
                        result.Add(
                            new ExpressionError(ExpressionErrorSource.Semantic,
                                $"Для операции {node.GetType().Name} в сортировке задано свойство {props[0]} которое отсутсвует в модели данных в типе {listItemType}",
                                node.Sorting.Position));
                }
            }

            return result;
        }

        /// <summary>
        /// The base results come first, then DefaultExpression in the current context, then
        /// ItemExpression in the list item context when that context can be computed; otherwise
        /// ItemExpression is skipped.
        /// </summary>
        public override List<ExpressionError> Visit(ListBaseTripleFunction node)
        {
            List<ExpressionError> result = base.Visit(node);

            result.AddRange(node.DefaultExpression.Accept(this));

            var listItemTypes = node.GetListItemTypes(_typeContext, _entityManager);
            if (listItemTypes != null)
            {
                result.AddRange(node.ItemExpression.Accept(new ExpressionValidatorVisitor(listItemTypes,  _entityManager, _entityIconTable)));
            }

            return result;
        }

        /// <summary>
        /// Argument 0 is checked in the current context and every later argument in the list item
        /// context. Unlike FunctionExpression, each argument is validated first, and its type is
        /// compared only if that validation produced no Error or Critical. A faulty argument is
        /// therefore never also reported as mismatched.
        /// </summary>
        public override List<ExpressionError> Visit(ListBaseFunction node)
        {
            var result = new List<ExpressionError>();

            for (var i = 0; i < node.Arguments.Length; i++)
            {
                var arg = node.Arguments[i];

                EntityTypeContext currentContext;
                if (i == 0)
                    currentContext = _typeContext;
                else
                {
                    // Computed again for each argument after the first. A null result ends the
                    // loop and leaves the remaining arguments unchecked.
                    currentContext = node.GetListItemTypes(_typeContext, _entityManager);
                    if (currentContext == null) //видимо мы на консте или что-то в этом роде
                        break;
                    }

                var argValidationResult = arg.Accept(new ExpressionValidatorVisitor(currentContext, _entityManager, _entityIconTable));
                result.AddRange(argValidationResult);

                // argValidationResult holds only this argument's findings, so one faulty argument
                // does not block the type check of the next one.
                if (!IsCorrect(argValidationResult))
                    continue;

                var parameterExpressionType = node.GetParameterExpressionType(i, currentContext);
                if (ExpressionType.IsEmpty(parameterExpressionType & arg.GetExpressionType(currentContext, _entityManager)))
                {
                    result.Add(
                        new ExpressionError(ExpressionErrorSource.Semantic,
                            $"Для операции {node.GetType().GetProperty("OperationCode").GetValue(this, null)} тип {i} параметра ({arg})[{arg.GetExpressionType(currentContext, _entityManager).GetCaption()}], а должен быть [{parameterExpressionType.GetCaption()}]",
                            arg.Position));
                }
            }

            return result;
        }

        /// <summary>
        /// Both branches are typed and validated in the current context. Their types are compared
        /// only when neither branch produced an Error or Critical, and any overlap between them is
        /// enough to pass.
        /// </summary>
        public override List<ExpressionError> Visit(Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions.IfFunction node)
        {
            var result = new List<ExpressionError>();

            ExpressionType thenExpressionType = node.ThenExpression.GetExpressionType(_typeContext, _entityManager);
            result.AddRange(node.ThenExpression.Accept(this));

            ExpressionType elseExpressionType = node.ElseExpression.GetExpressionType(_typeContext, _entityManager);
            result.AddRange(node.ElseExpression.Accept(this));

            if (IsCorrect(result))
            {
                if (ExpressionType.IsEmpty(thenExpressionType & elseExpressionType))
                {
                    result.Add(
                        new ExpressionError(ExpressionErrorSource.Semantic,
                            $"Для операции If тип параметра ElseExpression ({node.ElseExpression})[{elseExpressionType.GetCaption()}] не совпадает с типом параметра ThenExpression ({node.ThenExpression})[{thenExpressionType.GetCaption()}]",
                            node.Position));
                }
            }

            return result;
        }

        /// <summary>
        /// The operand must overlap the model's Boolean type. This check runs even when the operand
        /// already had errors, and the mismatch is placed at the operand's position.
        /// </summary>
        public override List<ExpressionError> Visit(NotOpExpression node)
        {
            var result = new List<ExpressionError>();

            ExpressionType value1ReqExpressionType = node.Value1.GetExpressionType(_typeContext,_entityManager);
            result.AddRange(node.Value1.Accept(this));

            if (ExpressionType.IsEmpty(value1ReqExpressionType & ExpressionType.GetBooleanType(_typeContext.Model)))
            {
                result.Add(
                    new ExpressionError(ExpressionErrorSource.Semantic,
                        $"Для операции NotOp тип параметра Value1 ({node.Value1})[{value1ReqExpressionType.GetCaption()}] не совпадает с типом Boolean",
                        node.Value1.Position));
            }

            return result;
        }

        /// <summary>
        /// reqExpressionType is the type of the whole Switch; each case result and the default
        /// result must overlap it. Each option of each case must overlap the type of Value.
        /// Operands of Cases that are not CaseFunction are skipped by OfType, and every checked
        /// part is descended into only when its type fits.
        /// </summary>
        public override List<ExpressionError> Visit(Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions.SwitchFunction node)
        {
            var result = new List<ExpressionError>();

            ExpressionType valueExpressionType = node.Value.GetExpressionType(_typeContext,_entityManager);
            ExpressionType reqExpressionType = node.GetExpressionType(_typeContext,_entityManager);
            result.AddRange(node.Value.Accept(this));

            foreach (var innerExp in node.Cases.Operands.OfType<CaseFunction>())
            {
                foreach (Expression each in innerExp.Options.Operands)
                {
                    if (ExpressionType.IsEmpty(each.GetExpressionType(_typeContext,_entityManager) & valueExpressionType))
                    {
                        result.Add(
                            new ExpressionError(ExpressionErrorSource.Semantic,
                                $"Для операции Switch тип параметра Cases ({each})[{each.GetExpressionType(_typeContext,_entityManager).GetCaption()}] не совпадает с типом параметра Value ({node.Value})[{valueExpressionType.GetCaption()}]",
                                each.Position));
                    }
                    else
                        result.AddRange(each.Accept(this));
                }

                if (ExpressionType.IsEmpty(innerExp.Result.GetExpressionType(_typeContext,_entityManager) & reqExpressionType))
                {
                    result.Add(
                        new ExpressionError(ExpressionErrorSource.Semantic,
                            $"Для операции Switch тип параметра Cases ({innerExp.Result})[{innerExp.Result.GetExpressionType(_typeContext,_entityManager).GetCaption()}] не совпадает с типом [{reqExpressionType.GetCaption()}]",
                            innerExp.Result.Position));
                }
                else
                    result.AddRange(innerExp.Result.Accept(this));
            }

            if (ExpressionType.IsEmpty(node.DefaultResult.GetExpressionType(_typeContext,_entityManager) & reqExpressionType))
            {
                result.Add(
                    new ExpressionError(ExpressionErrorSource.Semantic,
                        $"Для операции Switch тип параметра DefaultResult ({node.DefaultResult})[{node.DefaultResult.GetExpressionType(_typeContext,_entityManager).GetCaption()}] не совпадает с типом параметра [{reqExpressionType.GetCaption()}]",
                        node.DefaultResult.Position));
            }
            else
                result.AddRange(node.DefaultResult.Accept(this));

            // After the case checks, the generic per-argument checks of FunctionExpression are
            // appended.
            result.AddRange(Visit((FunctionExpression)node));

            return result;
        }

        /// <summary>
        /// Unlike Switch, there is no Value to match. Every case option must overlap the model's
        /// Boolean type, while case results and DefaultResult must overlap the type of the whole
        /// SwitchSearch.
        /// </summary>
        public override List<ExpressionError> Visit(SwitchSearchFunction node)
        {
            var result = new List<ExpressionError>();

            ExpressionType reqExpressionType = node.GetExpressionType(_typeContext,_entityManager);

            foreach (var innerExp in node.Cases.Operands.OfType<CaseFunction>())
            {
                foreach (Expression each in innerExp.Options.Operands)
                {
                    if (ExpressionType.IsEmpty(each.GetExpressionType(_typeContext,_entityManager) & ExpressionType.GetBooleanType(_typeContext.Model)))
                    {
                        result.Add(
                            new ExpressionError(ExpressionErrorSource.Semantic,
                                $"Для операции SwitchSearch тип параметра Cases ({each})[{each.GetExpressionType(_typeContext,_entityManager).GetCaption()}] не совпадает с типом параметра Boolean [{ExpressionType.GetBooleanType(_typeContext.Model).GetCaption()}]",
                                each.Position));
                    }
                    else
                        result.AddRange(each.Accept(this));
                }

                if (ExpressionType.IsEmpty(innerExp.Result.GetExpressionType(_typeContext,_entityManager) & reqExpressionType))
                {
                    result.Add(
                        new ExpressionError(ExpressionErrorSource.Semantic,
                            $"Для операции SwitchSearch тип параметра Cases ({innerExp.Result})[{innerExp.Result.GetExpressionType(_typeContext,_entityManager).GetCaption()}] не совпадает с типом [{reqExpressionType.GetCaption()}]",
                            innerExp.Result.Position));
                }
                else
                    result.AddRange(innerExp.Result.Accept(this));
            }

            if (ExpressionType.IsEmpty(node.DefaultResult.GetExpressionType(_typeContext,_entityManager) & reqExpressionType))
            {
                result.Add(
                    new ExpressionError(ExpressionErrorSource.Semantic,
                        $"Для операции SwitchSearch тип параметра DefaultResult ({node.DefaultResult})[{node.DefaultResult.GetExpressionType(_typeContext,_entityManager).GetCaption()}] не совпадает с типом параметра [{reqExpressionType.GetCaption()}]",
                        node.DefaultResult.Position));
            }
            else
                result.AddRange(node.DefaultResult.Accept(this));

            // The generic per-argument checks of FunctionExpression follow the case and default
            // checks.
            result.AddRange(Visit((FunctionExpression)node));

            return result;
        }

        /// <summary>
        /// Each operand is first intersected with the expected type for its index. That expected
        /// type is then intersected with the first operand's type, so every slot must also admit
        /// the type of operand 0.
        /// </summary>
        public override List<ExpressionError> Visit(MultyExpression node)
        {
            var result = new List<ExpressionError>();

            // With no operands, the AnyType fallback is never used, because the loop below does
            // not run.
            ExpressionType valueExpressionType = node.Operands.FirstOrDefault()?.GetExpressionType(_typeContext,_entityManager) ?? ExpressionType.AnyType();

            for (var i = 0; i < node.Operands.Length; i++)
            {
                var operand = node.Operands[i];
                var parameterExpressionType = node.GetParameterExpressionType(i, _typeContext);

                if (ExpressionType.IsEmpty(parameterExpressionType & operand.GetExpressionType(_typeContext,_entityManager)))
                {
                    result.Add(
                        new ExpressionError(ExpressionErrorSource.Semantic,
                            $"Для операции {node.GetType().GetProperty("OperationCode").GetValue(this, null)} тип {i} параметра ({operand})[{operand.GetExpressionType(_typeContext,_entityManager).GetCaption()}], а должен быть [{parameterExpressionType.GetCaption()}]",
                            operand.Position));
                }
                else if (ExpressionType.IsEmpty(parameterExpressionType & valueExpressionType))
                {
                    // Reached only when the operand fits its slot. For index 0 this cannot fire,
                    // because valueExpressionType is operand 0's own type and the first test
                    // already passed.
                    result.Add(
                        new ExpressionError(ExpressionErrorSource.Semantic,
                            $"Для операции {node.GetType().GetProperty("OperationCode").GetValue(this, null)} тип {i} параметра Value1 ({operand})[{operand.GetExpressionType(_typeContext,_entityManager).GetCaption()}] не совпадает с типом [{valueExpressionType.GetCaption()}]",
                            operand.Position));
                }
                else
                    result.AddRange(operand.Accept(this));
            }

            return result;
        }
        
        /// <summary>
        /// Value is always validated. ValueFrom and ValueTo are each compared with the type of
        /// Value on their own and descended into only when they fit, so both bounds can be reported
        /// independently; both errors are placed at the Between node.
        /// </summary>
        public override List<ExpressionError> Visit(BetweenOpExpression node)
        {
            var result = new List<ExpressionError>();

            ExpressionType valueExpressionType = node.Value.GetExpressionType(_typeContext,_entityManager);
            result.AddRange(node.Value.Accept(this));

            if (ExpressionType.IsEmpty(node.ValueFrom.GetExpressionType(_typeContext,_entityManager) & valueExpressionType))
            {
                result.Add(
                    new ExpressionError(ExpressionErrorSource.Semantic,
                        $"Для операции Between тип параметра Value ({node.Value})[{valueExpressionType.GetCaption()}] не совпадает с типом параметра ValueFrom ({node.ValueFrom})[{node.ValueFrom.GetExpressionType(_typeContext,_entityManager).GetCaption()}]",
                        node.Position));
            }
            else
                result.AddRange(node.ValueFrom.Accept(this));

            if (ExpressionType.IsEmpty(node.ValueTo.GetExpressionType(_typeContext,_entityManager) & valueExpressionType))
            {
                result.Add(
                    new ExpressionError(ExpressionErrorSource.Semantic,
                        $"Для операции Between тип параметра Value ({node.Value})[{valueExpressionType.GetCaption()}] не совпадает с типом параметра ValueTo ({node.ValueTo}) [{node.ValueTo.GetExpressionType(_typeContext,_entityManager).GetCaption()}]",
                        node.Position));
            }
            else
                result.AddRange(node.ValueTo.Accept(this));

            return result;
        }

        /// <summary>
        /// The foreach casts each InValues item to ConstantExpression, so every item must be a
        /// constant; any other expression throws InvalidCastException. Each constant is compared
        /// with the type of Value, and a mismatch is placed at the offending constant.
        /// </summary>
        public override List<ExpressionError> Visit(InExpression node)
        {
            var result = new List<ExpressionError>();

            ExpressionType valueExpressionType = node.Value.GetExpressionType(_typeContext,_entityManager);
            result.AddRange(node.Value.Accept(this));

            foreach (ConstantExpression each in node.InValues)
            {
                if (ExpressionType.IsEmpty(each.GetExpressionType(_typeContext,_entityManager) & valueExpressionType))
                {
                    result.Add(
                        new ExpressionError(ExpressionErrorSource.Semantic,
                            $"Для операции In тип параметра Value ({node.Value})[{valueExpressionType.GetCaption()}] не совпадает с типом параметра InValue ({each})[{each.GetExpressionType(_typeContext,_entityManager).GetCaption()}]",
                            each.Position));
                }
                else
                    result.AddRange(each.Accept(this));
            }

            return result;
        }

        /// <summary>
        /// Standard is always validated. Values must be list-typed with a ListType overlapping
        /// Standard's type, and it is descended into only when it does; the generic per-argument
        /// checks are appended afterwards.
        /// </summary>
        public override List<ExpressionError> Visit(InListFunction node)
        {
            var result = new List<ExpressionError>();

            ExpressionType standardExpressionType = node.Standard.GetExpressionType(_typeContext,_entityManager);
            result.AddRange(node.Standard.Accept(this));

            if (ExpressionType.IsEmpty(node.Values.GetExpressionType(_typeContext,_entityManager).ListType & standardExpressionType))
            {
                result.Add(
                    new ExpressionError(ExpressionErrorSource.Semantic,
                        $"Для операции InList тип параметра Standard ({node.Standard})[{standardExpressionType?.GetCaption()}] не совпадает с типом параметра Values ({node.Values})[{node.Values.GetExpressionType(_typeContext,_entityManager).ListType?.GetCaption()}]",
                        node.Position));
            }
            else
                result.AddRange(node.Values.Accept(this));

            result.AddRange(Visit((FunctionExpression)node));

            return result;
        }

        /// <summary>
        /// A FieldName of exactly "." and any name that resolves in the context yield no errors. An
        /// unresolved name starting with ".." is reported with the Container type in the message,
        /// and any other unresolved name with the This type.
        /// </summary>
        public override List<ExpressionError> Visit(EntityPropertyExpression node)
        {
            List<ExpressionError> result = new List<ExpressionError>();

            if (node.FieldName == ".")
                return result;

            if (node.GetProperty(_typeContext) != null)
                return result;

            if (node.FieldName.StartsWith(".."))
                result.Add(new ExpressionError(ExpressionErrorSource.Semantic,
                    $"Для выражения EntityProperty задан параметра FieldName ({node.FieldName}) который не может быть вычислен относительно передаваемого контекста. Тип в контексте {_typeContext.Container.GetCaption()}({_typeContext.Container}).",
                    node.Position));
            else
                result.Add(new ExpressionError(ExpressionErrorSource.Semantic,
                    $"Для выражения EntityProperty задан параметра FieldName ({node.FieldName}) который не может быть вычислен относительно передаваемого контекста. Тип в контексте {_typeContext.This.GetCaption()}({_typeContext.This}).",
                    node.Position));

            return result;
        }

        /// <summary>
        /// The name "__this__" is accepted without any checks. A non-child link needs a LinkParent
        /// in the context, and that error and the ordinary property errors can both be reported for
        /// one node.
        /// </summary>
        public override List<ExpressionError> Visit(LinkEntityPropertyExpression node)
        {
            var result = new List<ExpressionError>();

            if (node.FieldName == "__this__")
                return result;
            
            if (node.IsChild == false && _typeContext.LinkParent == null)
            {
                result.Add(new ExpressionError(ExpressionErrorSource.Semantic,
                    $"Для операции LinkEntityProperty не задан родительский тип",
                    node.Position));
            }

            result.AddRange(Visit((EntityPropertyExpression)node));

            return result;
        }

        /// <summary>
        /// A null or empty FieldName is accepted outright; any other name follows the
        /// EntityPropertyExpression rules.
        /// </summary>
        public override List<ExpressionError> Visit(ReportParameterPropertyExpression node)
        {
            var result = new List<ExpressionError>();

            if (string.IsNullOrEmpty(node.FieldName))
                return result;

            result.AddRange(Visit((EntityPropertyExpression)node));

            return result;
        }

        /// <summary>
        /// For an entity identifier, the entity type is taken from a typed Guid identifier and the
        /// entity is then fetched through the entity manager. Validating a constant therefore
        /// performs one lookup per identifier.
        /// </summary>
        public override List<ExpressionError> Visit(ConstantExpression node)
        {
            List<ExpressionError> result = base.Visit(node);

            if (node.Value is IUniqueIdentifier uid)
            {
                EntityType entityType = null;
                if (uid is DataStruct.ModelEntityManager.ModelEntityUniqueIdentifierGuid typedIdentifier)
                {
                    // EntityType takes precedence over EntityTypeName. If neither resolves,
                    // entityType stays null and the lookup below runs without a type.
                    entityType = typedIdentifier.EntityType ?? _typeContext.Model.GetEntityType(typedIdentifier.EntityTypeName);
                }
                else
                {
                    // Any other kind of identifier gets a Performance warning and is still looked
                    // up, with a null entity type.
                    result.Add(new ExpressionError(ExpressionErrorSource.Performance,
                        $"Для ConstantExpression указана сущность с UID={uid}, и не указан тип сущности.",
                        node.Position, ValidationResultLevel.Warning));
                }

                // This lookup runs for every identifier, typed or not, and a missing entity adds a
                // Semantic error.
                if (_entityManager.GetEntity(uid, entityType) == null)
                {
                    result.Add(new ExpressionError(ExpressionErrorSource.Semantic,
                        $"Для ConstantExpression указана сущность с UID={uid}, которая не была найдена в БД",
                        node.Position));
                }
            }

            if (node.Value is IConstantExpressionWrapper exp)
            {
                // Wrapped constants validate themselves, appending into the same result list and
                // using the node's position.
                exp.Validate(result, _entityManager, _typeContext.Model, _entityIconTable, node.Position);
            }

            return result;
        }

        /// <summary>
        /// Rejects a constant that is compared with a property whose allowed values come from a
        /// fixed item list. Applies only to string properties (except those whose property type is
        /// named EditorFormType) and to short, int, long, double, decimal and DateTime properties.
        /// Example: a non-editable list 1, 2, 3 compared with constant 5 adds an error listing
        /// "1,2,3"; a constant of 2, a null constant or a non-constant operand adds nothing.
        /// </summary>
        private void ValidateItemListMetaProperty(EntityPropertyExpression entityPropertyExpression, Expression otherValue, List<ExpressionError> result)
        {
            // An unresolved property adds nothing here.
            var metaProperty = entityPropertyExpression.GetProperty(_typeContext);
            if (metaProperty != null)
            {
                var valueType = metaProperty.PropertyType.SystemType;

                if ((valueType == typeof(string) && metaProperty.PropertyType.Name != "EditorFormType") ||
                    valueType == typeof(short) ||
                    valueType == typeof(long) ||
                    valueType == typeof(double) ||
                    valueType == typeof(DateTime) ||
                    valueType == typeof(int) ||
                    valueType == typeof(decimal))
                {
                    var itemList = ItemListMetaProperty.GetItemList(metaProperty);
                    // Every condition must hold: the list is not editable, is not CustomEnum.Empty
                    // and has items, and the other side is a non-null constant that the list does
                    // not contain.
                    if (ItemListMetaProperty.GetEditable(metaProperty) == false && itemList != CustomEnum.Empty && itemList.Count > 0
                        && otherValue is ConstantExpression constantExpression && constantExpression.Value != null
                        && itemList.Contains(constantExpression.Value) == false)
                    {
                        // The error is placed at the constant, not at the property.
                        result.Add(new ExpressionError(ExpressionErrorSource.Semantic,
                            $"Для ConstantExpression должно быть указано одно из следующих значений: {string.Join(",", itemList)}",
                            otherValue.Position));
                    }
                }
            }
        }

        /// <summary>
        /// The base results come first, then the item-list check in both directions, so Property =
        /// 5 and 5 = Property are treated alike. With two properties, neither side is a constant
        /// and nothing is added.
        /// </summary>
        public override List<ExpressionError> Visit(EqualOpExpression node)
        {
            List<ExpressionError> result = base.Visit(node);

            if (node.Value1 is EntityPropertyExpression value1PropExpression)
            {
                ValidateItemListMetaProperty(value1PropExpression, node.Value2, result);
            }

            if (node.Value2 is EntityPropertyExpression value2PropExpression)
            {
                ValidateItemListMetaProperty(value2PropExpression, node.Value1, result);
            }

            return result;
        }

        /// <summary>
        /// Both operands are typed and validated first, and the type comparison runs only when
        /// neither produced an Error or Critical.
        /// </summary>
        public override List<ExpressionError> Visit(NullCoalescingFunction node)
        {
            var result = new List<ExpressionError>();

            ExpressionType valueExpressionType = node.BaseExpression.GetExpressionType(_typeContext,_entityManager);
            result.AddRange(node.BaseExpression.Accept(this));

            ExpressionType resultExpressionType = node.DefaultValue.GetExpressionType(_typeContext,_entityManager);
            result.AddRange(node.DefaultValue.Accept(this));

            if (IsCorrect(result))
            {
                // When both types are regular and every member of each is a reference type, the
                // pair is accepted without an overlap test. Otherwise the two types must share at
                // least one type.
                var bothInherited = valueExpressionType.IsRegular && resultExpressionType.IsRegular &&
                                    valueExpressionType.All(e => e.IsReferenceType) &&
                                    resultExpressionType.All(e => e.IsReferenceType);

                if (!bothInherited && ExpressionType.IsEmpty(valueExpressionType & resultExpressionType))
                {
                    result.Add(
                        new ExpressionError(ExpressionErrorSource.Semantic,
                            $"Для операции ?? тип параметра DefaultValue ({node.DefaultValue})[{resultExpressionType.GetCaption()}] не совпадает с типом параметра BaseExpression ({node.BaseExpression})[{valueExpressionType.GetCaption()}]",
                            node.Position));
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true when no finding has level Error or Critical. Warning and Info findings, and
        /// an empty list, count as correct.
        /// </summary>
        private bool IsCorrect(IEnumerable<ExpressionError> errors)
        {
            return !errors.Any(e =>
                e.Level.In(ValidationResultLevel.Critical, ValidationResultLevel.Error));
        }
    }
}
