using System;
using System.Collections.Generic;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Schema;
using Dalritor.Core.DataStruct.StructureProvider;

namespace Dalritor.Core.DataStruct.EntityFilter.Utilities
{
    /// <summary>
    /// Converts expression trees to SQL through per-type formatters.
    /// </summary>
    public interface ICalculationToSql
    {
        /// <summary>
        /// One formatter per expression type; UnregisterFormatter removes it.
        /// </summary>
        void RegisterFormatter(Type expressionType, ISqlCalculationFormatter formatter);

        void UnregisterFormatter(Type expressionType);

        /// <summary>
        /// Builds a SQL function; recursionFunctions returns helpers that the result depends on,
        /// and they must be emitted alongside it.
        /// </summary>
        SqlFunction ExpressionToSql(Expression calculation, EntityType type, EntityType functionType, ISqlAdapter adapter, List<IRuntimePropertyInfo> providingProperties, string columnPrefix, out bool canConvert, out List<SqlFunctionRecursiveCall> recursionFunctions, bool createMethods, IStructureProvider baseStructureProvider);

        /// <summary>
        /// В этом методе происходит разбор лексем выражения и формирование sql-текста для каждой из них. В процессе работы метода 
        /// возможно добавление даных к результирующему скрипту, который формируется в sql-контексте.
        /// </summary>
        /// <param name="calculation">Лексема ыражения</param>
        /// <param name="context">sql-контекст</param>
        /// <param name="canConvert">true, если можно преобразовать в sql-текст</param>
        /// <param name="resultType">Тип результата работы выражения (например, int, string, decimal и т.д.)</param>
        /// <returns>Сформированный sql-текст</returns>
        SqlStatement ExpressionToSql(Expression calculation, CalculationFormatterContext context, out bool canConvert, out Type resultType, bool convertToString = false);
    }
}
