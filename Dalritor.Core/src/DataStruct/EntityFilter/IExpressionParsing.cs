using System.Collections.Generic;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.QueryBuilder.Schema;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.EntityFilter
{
    /// <summary>
    /// Parses system strings into expression trees, with or without validation against entity
    /// types.
    /// </summary>
    public interface IExpressionParsing
    {
        /// <summary>
        /// Анализ строки.
        /// </summary>
        /// <param name="value">Строка для анализа</param>
        /// <returns>Массив лексем, полученных при разборе строки</returns>
        Expression Parse(string value);

        /// <summary>
        /// Анализ строки.
        /// </summary>
        /// <param name="value">Строка для анализа</param>
        /// <returns>Массив лексем, полученных при разборе строки</returns>
        Expression Parse(string value, EntityTypeContext entityTypes, ExpressionType resultType, IExpressionValidator expressionValidator, out bool isCorrect);

        /// <summary>
        /// Анализ строки фильтра.
        /// </summary>
        /// <param name="value">Строка для анализа</param>
        /// <returns>Массив лексем, полученных при разборе строки</returns>
        Expression ParseFilter(string value, EntityTypeContext entityTypes, IExpressionValidator expressionValidator, out bool isCorrect);

        ConstantExpression CreatePatternConstantToken(string constant);

        EntityPropertyExpression CreatePatternPropertyToken(string property, string format, bool hyperlink);

        /// <summary>
        /// The overloads taking an error list collect every error instead of a single correctness
        /// flag.
        /// </summary>
        Expression Parse(string value, EntityTypeContext entityTypes, ExpressionType resultType, List<ExpressionError> errors, IExpressionValidator expressionValidator);
        Expression ParseFilter(string value, EntityTypeContext entityTypes, List<ExpressionError> errors, IExpressionValidator expressionValidator);
    }
}
