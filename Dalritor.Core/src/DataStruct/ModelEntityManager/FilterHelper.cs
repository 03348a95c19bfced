/*
 * Reduces an entity filter to a form the database can evaluate and reports whether parts of it had
 * to be dropped. IsSatisfy evaluates a filter in memory against a single entity.
 * InternalGetDatabaseFilter walks the expression tree recursively. Under an AND each child is
 * reduced on its own, so an unusable child becomes constant true while its siblings still filter.
 * Under OR, function, value-from-child and the other composite nodes, any unusable child replaces
 * the whole node with constant true. The bool it returns says whether the result is a real
 * condition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Core.DataStruct.ModelEntityManager
{
	using Expressions = Dalritor.Core.DataStruct.EntityFilter.Expressions;

	internal static class FilterHelper
	{
		/// <summary>
		/// Drops the internal bool. The result is the input itself, a rebuilt AND, or a constant
		/// true, and the out flag says whether anything was dropped.
		/// </summary>
		public static Expression GetDatabaseFilter(this Expression expression, EntityType entityType, out bool isFilterCannonWorkInDatabase)
		{
			Expression result;
			InternalGetDatabaseFilter(expression, entityType, out result, out isFilterCannonWorkInDatabase);
			return result;
		}

		private static bool InternalGetDatabaseFilter(Expression expression,
			EntityType entityType,
			out Expression result,
			out bool isFilterCannonWorkInDatabase)
		{
			// Starts false; each branch that falls back to constant true sets it to true.
			isFilterCannonWorkInDatabase = false;
			// Constant true is neutral in a conjunction, so swapping only the unusable children
			// still gives a superset of the rows. Example: A AND N, where N is a non-filter
			// expression, becomes MultyAnd(A, true) with the flag true.
			if (expression is Expressions.MultyExpressions.MultyAndExpression ||
			    expression is Expressions.LogicalExpressions.AndOpExpression)
			{
				List<Expression> subExpressions = System.Linq.Enumerable.ToList(expression.GetSubExpressions());
				var resultSubExpressions = new Expression[subExpressions.Count];
				for (int i = 0; i < subExpressions.Count; i++)
				{
					Expression subExpression;
					bool currentIsFilterCannonWorkInDatabase;
					InternalGetDatabaseFilter(subExpressions[i], entityType, out subExpression,
						out currentIsFilterCannonWorkInDatabase);
					// The flags are OR-ed across children, so one unusable child marks the whole
					// filter. Each child's bool return is ignored here.
					isFilterCannonWorkInDatabase = isFilterCannonWorkInDatabase || currentIsFilterCannonWorkInDatabase;

					resultSubExpressions[i] = subExpression;
				}

				// Always builds a MultyAndExpression, even from a binary AndOpExpression. An
				// EmptyExpression child, which returns false, is still placed in the result
				// unchanged.
				result = new Expressions.MultyExpressions.MultyAndExpression(resultSubExpressions);
				return true;
			}
			// A non-filter expression can never be sent to the database, so it becomes constant
			// true and sets the flag.
			if (expression is Expressions.INonFilterExpression)
			{
				result = new Expressions.CommonExpressions.ConstantExpression(true);
				isFilterCannonWorkInDatabase = true;
				return false;
			}
			var valueFromChildFunc = expression as Expressions.CommonExpressions.ValueFromChildFunction;
			if (valueFromChildFunc != null)
			{
				Expressions.CommonExpressions.ValueFromChildFunction func = valueFromChildFunc;
				Expression resultSubExpression;
				// The shared out flag is overwritten by each recursive call. The extra flag test
				// also catches a part that returned true but fell back inside, such as a Value of
				// A AND N.
				if (!InternalGetDatabaseFilter(func.Value, entityType, out resultSubExpression, out isFilterCannonWorkInDatabase) || isFilterCannonWorkInDatabase)
				{
					result = new Expressions.CommonExpressions.ConstantExpression(true);
					isFilterCannonWorkInDatabase = true;
					return false;
				}

				if (!InternalGetDatabaseFilter(func.Type, entityType, out resultSubExpression, out isFilterCannonWorkInDatabase) || isFilterCannonWorkInDatabase)
				{
					result = new Expressions.CommonExpressions.ConstantExpression(true);
					isFilterCannonWorkInDatabase = true;
					return false;
				}

				EntityType childEntytiType;
				// The child type comes either as an EntityType object or as a name looked up in
				// the outer type's model. The Property part is then checked against that child
				// type, not the outer one.
				if (func.Type.Value is EntityType)
				{
					childEntytiType = func.Type.Value as EntityType;
				}
				else
				{
					string typeName = func.Type.Value.ToString();
					childEntytiType = entityType.Model.GetEntityType(typeName);
				}

				if (!InternalGetDatabaseFilter(func.Property, childEntytiType, out resultSubExpression, out isFilterCannonWorkInDatabase) || isFilterCannonWorkInDatabase)
				{
					result = new Expressions.CommonExpressions.ConstantExpression(true);
					isFilterCannonWorkInDatabase = true;
					return false;
				}

				// The original expression is kept unchanged; the reduced sub-results are
				// discarded.
				result = expression;
				return true;
			}
			// If one branch of an OR is replaced by true, the whole disjunction becomes true, so
			// the node is dropped as a unit. For example, A OR N becomes constant true, returns
			// false and sets the flag. Functions follow the same all-or-nothing rule.
			if (expression is Expressions.MultyExpressions.MultyOrExpression ||
				expression is Expressions.LogicalExpressions.OrOpExpression ||
				expression is Expressions.CommonExpressions.FunctionExpression)
			{
				foreach (Expression subExpression in expression.GetSubExpressions())
				{
					Expression resultSubExpression;
					if (!InternalGetDatabaseFilter(subExpression, entityType, out resultSubExpression,
						out isFilterCannonWorkInDatabase) || isFilterCannonWorkInDatabase)
					{
						result = new Expressions.CommonExpressions.ConstantExpression(true);
						isFilterCannonWorkInDatabase = true;
						return false;
					}
				}

				result = expression;
				return true;
			}
			// Tested only after the AND and OR branches, so any AND or OR multi-expression has
			// already been handled above; the remaining composites use the same all-or-nothing
			// rule.
			if (expression is Expressions.MultyExpressions.MultyExpression ||
				expression is Expressions.CommonExpressions.OperationExpression ||
				expression is Expressions.RelationExpressions.InExpression ||
				expression is Expressions.RelationExpressions.BetweenOpExpression)
			{
				foreach (Expression subExpression in expression.GetSubExpressions())
				{
					Expression resultSubExpression;
					if (!InternalGetDatabaseFilter(subExpression, entityType, out resultSubExpression,
						out isFilterCannonWorkInDatabase) || isFilterCannonWorkInDatabase)
					{
						result = new Expressions.CommonExpressions.ConstantExpression(true);
						isFilterCannonWorkInDatabase = true;
						return false;
					}
				}
				result = expression;
				return true;
			}
			// Tested before the entity-property branch, so these expressions pass through without
			// any property-path check.
			if (expression is Expressions.ReportParameterPropertyExpression)
			{
				result = expression;
				return true;
			}
			var entityPropertyExpression = expression as Expressions.EntityPropertyExpression;
			if (entityPropertyExpression != null)
			{
				// The path is resolved against the given entity type. An empty path, or any
				// dynamically calculated property along it, means the condition can't be evaluated
				// in the database.
				var propertyPath = System.Linq.Enumerable.ToList(entityPropertyExpression.GetPropertyPath(entityType));
				if (!System.Linq.Enumerable.Any(propertyPath) || System.Linq.Enumerable.Any(propertyPath, property =>
				 		Helpers.MetaPropertyHelper.IsDynamicallyCalculatedProperty(property)))
				{
					result = new Expressions.CommonExpressions.ConstantExpression(true);
					isFilterCannonWorkInDatabase = true;
					return false;
				}

				result = expression;
				return true;
			}
			// Kept as is but returns false without setting the flag. A parent OR, function or
			// composite node therefore falls back to true and sets the flag, while an AND parent
			// ignores the false.
			if (expression is Expressions.CommonExpressions.EmptyExpression)
			{
				result = expression;
				return false;
			}
			// Any other kind of expression, such as a constant, is passed through as usable in the
			// database.
			result = expression;
			return true;
		}

		/// <summary>
		/// An empty filter matches every entity. Otherwise only an evaluator result of boolean true
		/// counts as a match; null or a non-bool result counts as no match.
		/// </summary>
		public static bool IsSatisfy(this Expression filter,
			IEntity entity, IExpressionEvaluator expressionEvaluator)
		{
			if (filter is Expressions.CommonExpressions.EmptyExpression)
				return true;
			string expressionString;
			var result = expressionEvaluator.Evaluate(filter, entity, out expressionString,
				filter.ContainerEntities, null, null, false, true);
			return result is bool && (bool) result;
		}
	}
}
