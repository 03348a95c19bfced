/*
 * Translates the current-user function into SQL by turning the signed-in identity's UID into a
 * constant expression and handing it back to calculationToSql, which translates it like any other
 * constant. It succeeds only when the context uses views and has a security service.
 */
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.CommonExpressions
{
    using System;


    using Utilities;

    [EntityFilterExpression(typeof(CurrentUserFunction))]
    internal class CurrentUserFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(
            Expression expression,
            CalculationFormatterContext context,
            ICalculationToSql calculationToSql,
            out Boolean isCorrect,
            out Type resultType,
            Boolean convertToString = false)
        {
            // Set before any exit, so callers see IEntity even when isCorrect is false.
            resultType = typeof(IEntity);
            if (!context.UseViews)
            {//Только если вычисление вычисляемого свойства проектируемого справочника
                isCorrect = false;
                return null;
            }

            try
            {
                // This exception is caught just below, as is any failure while reading the
                // identity, so a missing security service ends as isCorrect false with a null
                // result rather than propagating.
                if (context.SecurityService == null)
                    throw new NullReferenceException("Запрещается использовать функцию ТекущийПользователь в вычисляемых свойствах");
                Expression ce =
                    Expression.Constant(context.SecurityService.AuthenticationService.Identity.UID);

                return calculationToSql.ExpressionToSql(ce, context, out isCorrect, out var oResType);
            }
            catch (Exception)
            {
                isCorrect = false;
                return null;
            }
        }
    }
}
