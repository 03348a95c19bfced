/*
 * Validates a parsed expression structurally and by result type, returning a list of errors
 * instead of throwing. A visitor walks the expression tree first and collects errors. Only when
 * the expression is non-empty and none of those errors is Critical or Error is the expression's
 * type computed and compared with the expected one. The ExpressionHelper used for that comparison
 * is built lazily from the data-structure model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.Activities.Validation
{
    public interface IExpressionValidator
    {
        /// <summary>
        /// Проверка типа выражения: проходит ли он частично или полностью приводим к типу resultType
        /// Returns every problem found rather than stopping at the first, so callers can show them
        /// all together.
        /// </summary>
        List<ExpressionError> ValidateExpression(Expression expression, EntityTypeContext typeContext, ExpressionType resultType);
    }

    public class ExpressionValidator : IExpressionValidator
    {
        private readonly IEntityManager _entityManager;
        private readonly IEntityIconTable _entityIconTable;
        private readonly Lazy<ExpressionHelper> _expressionHelper;

        public ExpressionValidator(
            IEntityManager entityManager, 
            IEntityIconTable entityIconTable,
            IDataStructService dataStructService)
        {
            _entityManager = entityManager;
            _entityIconTable = entityIconTable;
            // Deferred so that the model is fetched from dataStructService only when a type
            // comparison is actually made, and then only once per validator.
            _expressionHelper = new Lazy<ExpressionHelper>(() => new ExpressionHelper(dataStructService.GetModel()));
        }

        public List<ExpressionError> ValidateExpression(Expression expression, EntityTypeContext typeContext, ExpressionType resultType)
        {
            var validator = new ExpressionValidatorVisitor(typeContext, _entityManager, _entityIconTable);
            // The visitor's errors form the base list, and the later type check only appends to
            // it.
            var result = expression.Accept(validator);

            if (!expression.IsEmpty())
            {
                // The type check is skipped when the tree already has a Critical or Error entry,
                // so a broken expression is reported with its structural errors only. Entries of
                // other levels do not block the check.
                if (!result.Any(e => e.Level.In(ValidationResultLevel.Critical, ValidationResultLevel.Error)))
                {
                    var exprType = expression.GetExpressionType(typeContext, _entityManager);

                    // The expected type is widened to the set the helper returns for it, and the
                    // expression's own type is ANDed bitwise with that set. Only an empty
                    // intersection counts as a mismatch, so a partial overlap passes.
                    if (ExpressionType.IsEmpty(_expressionHelper.Value.GetConvertFromType(resultType) & exprType))
                    {
                        result.Add(
                            new ExpressionError(
                                ExpressionErrorSource.Semantic,
                                $"Неверный тип результата - ожидался {resultType.GetCaption()}, а получился {exprType.GetCaption()}",
                                expression.Position,
                                ValidationResultLevel.Error));
                    }
                }
            }

            return result;
        }
    }
}
