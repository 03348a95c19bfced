/*
 * Declares a writer that turns query-model objects into SQL text, with one Write overload per node
 * type and a few string helpers for names and variables. A caller builds a query from these
 * objects and asks the writer for its text, and the writer can call back into its own overloads
 * for nested parts such as conditions, joins, functions and data types. C# picks an overload at
 * compile time from the argument's declared type, so a node held in a variable of a broader type
 * reaches the overload for that broader type, if one exists, rather than the most specific one.
 */
using System;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Schema;
using System.Dynamic;

namespace Dalritor.Core.QueryBuilder.Interfaces
{
	public interface ISqlWriter
	{
		String Write(SqlStoredProcedureParameter param);
		/// <summary>
		/// Each query type from here through the stored-procedure delete, except
		/// SqlUnionSimpleQuery, also has a matching run method on IDbExecutor.
		/// </summary>
		String Write(SqlInsertQuery query);
		String Write(SqlInsertFromQuery query);
		String Write(SqlSelectQuery query);
		String Write(SqlUnionQuery unionQuery);
		String Write(SqlUnionSimpleQuery unionQuery);
		String Write(SqlExistsQuery existsQuery);
		String Write(SqlUpdateQuery updateQuery);
		String Write(SqlDeleteQuery deleteQuery);
		String Write(SqlDeleteStoredProcedure deleteQuery);
		/// <summary>
		/// Conditions of any kind are written through this single overload, unlike the functions
		/// below, which each have their own.
		/// </summary>
		String Write(SqlConditionBase condition);
		String Write(SqlOperation operation);
		String Write(SqlFromClause from);
		String Write(SqlReturnStatement returnStatement);
		String Write(SqlRowNumberFunction rowNumberFunction);
		String Write(SqlFromTable fromTable);
		String Write(SqlJoin join);
		String Write(SqlStatement sqlObject);
		String Write(SqlIfFunction function);
		String Write(SqlLowerFunction function);
		String Write(SqlUpperFunction function);
		String Write(SqlAssigment assigment);
		/// <summary>
		/// Returns the text for one of the fourteen SqlDataTypes members, from Boolean through
		/// Time.
		/// </summary>
		String Write(SqlDataTypes dataType);
		String Write(SqlFunctionCall functionCall);
		String Write(SqlSimpleSelect simpleSelect);
		String Write(SqlAliasableObject aliasableObject);
		String Write(SqlConvertFunction function);
		String Write(SqlCastFunction function);
		String Write(SqlAggregateColumn column);
		String Write(SqlComment comment);
		String Write(SqlConstantArray constantArray);
		String Write(SqlDeclareStatement declareStatement);
		String Write(SqlLeftFunction leftFunction);
		String Write(SqlRightFunction rightFunction);
		String Write(SqlFormatFunction formatFunction);
		String Write(SqlTrimRightFunction trimRightFunction);
		String Write(SqlSubstringFunction substringFunction);
		String Write(SqlSignFunction signFunction);
		String Write(SqlRoundFunction roundFunction);
		String Write(SqlPowerFunction powerFunction);
		String Write(SqlMinFunction minFunction);
		String Write(SqlMaxFunction maxFunction);
		String Write(SqlAbsFunction absFunction);
		String Write(SqlCharIndexFunction charIndexFunction);
		String Write(SqlDatePartFunction datePartFunction);
		String Write(SqlDayFunction dayFunction);
		String Write(SqlYearFunction yearFunction);
		String Write(SqlMonthFunction monthFunction);
		String Write(SqlDateDiffFunction dateDiffFunction);
		String Write(SqlDateAddFunction dateAddFunction);
		String Write(SqlWorkDaysDiffFunction workDaysDiffFunction);
		String Write(SqlWorkDaysAddFunction workDaysAddFunction);
		String Write(SqlDateFirstLastFunction firstLastFunction);
		String Write(SqlGetDateFunction getDateFunction);
		String Write(SqlGetUtcDateFunction getUtcDateFunction);
		String Write(SqlLengthFunction function);
		String Write(SqlConcatFunction function);
		String Write(SqlNullIfFunction function);
		String Write(SqlIsNullFunction function);

		/// <summary>
		/// Unlike the Write overloads, these helpers take plain strings rather than query nodes: a
		/// quoted object name, a table alias, a constant name and a variable.
		/// </summary>
		String GetQuotedObjectName(String name);
		String GetTableAliasInSqlRepresentation(String tableAlias);
		String GetConstantName(String constant);
		String CreateVariable(String name);
	} // interface ISqlWriter
} // namespace Dalritor.Core.QueryBuilder.Interfaces
