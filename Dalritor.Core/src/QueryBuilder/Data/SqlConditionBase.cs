/*
 * Links conditions into a singly linked chain, where each node holds the next condition and the
 * logic operator that joins it to that condition. And and Or append at the tail and return the
 * receiver, so calls chain from the head. Optimize and CanReturnNull walk the chain recursively.
 */
using System.Collections.Generic;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
	/// <summary>
	/// Базовый класс для условных операторов
	/// </summary>
	public abstract class SqlConditionBase : SqlStatement
	{
		/// <summary>
		/// Connective joins this node to NextCondition, not to the previous node, and has no effect
		/// while NextCondition is null.
		/// </summary>
		public SqlLogicOperators Connective { get; private set; }
		public SqlConditionBase NextCondition { get; private set; }
		public bool InvertMeaning { get; set; }

		public override SqlStatement Optimize()
		{
			
			if (NextCondition != null)
			{
				// A folded next condition may come back as a constant or another plain statement.
				// It is wrapped in SqlCustomCondition so that the chain keeps its SqlConditionBase
				// type.
				var optimized = NextCondition.Optimize();
				if (!(optimized is SqlConditionBase))
				{
					optimized = new SqlCustomCondition { InnerStatement = optimized };
				}
				NextCondition = (SqlConditionBase) optimized;
			}
			return base.Optimize();
		}

		public SqlConditionBase Or(SqlConditionBase nextCondition)
		{
			AppendCondition(nextCondition, SqlLogicOperators.OR);
			return this;
		}

		public SqlConditionBase Or(string operandA, SqlRelationOperators op, string operandB)
		{
			return Or(new SqlCondition(operandA, op, operandB));
		}

		public SqlConditionBase Or(string operandA, SqlRelationOperators op, string operandB, bool invert)
		{
			return Or(new SqlCondition(operandA, op, operandB, invert));
		}

		public SqlConditionBase Or(SqlStatement operandA, SqlRelationOperators op, SqlStatement operandB)
		{
			return Or(new SqlCondition(operandA, op, operandB));
		}

		public SqlConditionBase Or(SqlStatement operandA, SqlRelationOperators op, SqlStatement operandB, bool invert)
		{
			return Or(new SqlCondition(operandA, op, operandB, invert));
		}

		public SqlConditionBase And(SqlConditionBase nextCondition)
		{
			AppendCondition(nextCondition, SqlLogicOperators.AND);
			return this;
		}

		public SqlConditionBase And(string operandA, SqlRelationOperators op, string operandB)
		{
			return And(operandA, op, operandB, false);
		}

		public SqlConditionBase And(string operandA, SqlRelationOperators op, string operandB, bool invert)
		{
			return And(new SqlCondition(operandA, op, operandB, invert));
		}

		/// <summary>
		/// Добавляет условие к цепочке условий
		/// </summary>
		/// <param name="condition">условие</param>
		/// <param name="connective">оператор, связывающий условие с действующей цепочкой</param>
		private void AppendCondition(SqlConditionBase condition, SqlLogicOperators connective)
		{
			// Walks to the tail recursively. Example: a.And(b).Or(c) sets a.NextCondition to b
			// with AND, then b.NextCondition to c with OR.
			if (NextCondition == null)
			{
				NextCondition = condition;
				Connective = connective;
				return;
			}
			NextCondition.AppendCondition(condition, connective);
		}

		/// <summary>
		/// Appends the rest of the sequence to the chain of its first condition, mutating that
		/// condition, and returns it. An empty sequence gives null.
		/// </summary>
		public static SqlConditionBase Or(IEnumerable<SqlConditionBase> statements)
		{
			SqlConditionBase result = null;
			foreach (var sqlStatement in statements)
			{
				if (result == null)
				{
					result = sqlStatement;
					continue;
				}
				result.Or(sqlStatement);
			}
			return result;
		}

		public static SqlConditionBase And(IEnumerable<SqlConditionBase> statements)
		{
			SqlConditionBase result = null;
			foreach (var sqlStatement in statements)
			{
				if (result == null)
				{
					result = sqlStatement;
					continue;
				}
				result.And(sqlStatement);
			}
			return result;
		}

		/// <summary>
		/// Null is possible if any node down the chain can return null. Since the base answers
		/// true, the result is true unless a subclass overrides it.
		/// </summary>
		public override bool CanReturnNull()
		{
			return (NextCondition != null && NextCondition.CanReturnNull()) || base.CanReturnNull();
		}
	}
}
