/*
 * A binary comparison between two operands, which SqlConditionBase can chain to further
 * conditions. The string constructor wraps both operands as SqlCustomSql. The static Equals
 * helpers build equality tests against a statement, against an entity id turned into a string
 * constant, or on a table-qualified field. Optimize folds comparisons of two constants.
 */
using Dalritor.Core.Common;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
	public class SqlCondition : SqlConditionBase
	{
		public SqlCondition() 
		{
		}

		/// <summary>
		/// Both strings are wrapped in SqlCustomSql before the main constructor assigns the fields.
		/// </summary>
		public SqlCondition(string operandA, SqlRelationOperators op, string operandB, bool invertLogic = false) : this(new SqlCustomSql(operandA),
		                                                                                                   op,
		                                                                                                   new SqlCustomSql(
			                                                                                                   operandB),
		                                                                                                   invertLogic)
		{
		}

		public SqlCondition(SqlStatement operandA, SqlRelationOperators op, SqlStatement operandB, bool invertLogic = false)
		{
			OperandA = operandA;
			Operator = op;
			OperandB = operandB;
			InvertMeaning = invertLogic;
		}

		public SqlStatement OperandA { get; set; }
		public SqlRelationOperators Operator { get; set; }
		public SqlStatement OperandB { get; set; }

		public override string Write(ISqlWriter sqlWriter)
		{
			if (!SurroundWithBrackets)
			{
				return sqlWriter.Write((SqlConditionBase)this);
			}

			return "(" + sqlWriter.Write((SqlConditionBase)this) + ")";
		}

		public override SqlStatement Optimize()
		{
			OperandA = OperandA.Optimize();
			OperandB = OperandB.Optimize();
			// Only Equal between two constants is folded. Example: 1 = 1 alone becomes
			// SqlConstant(true), or false with InvertMeaning. When chained, a true result under OR
			// short-circuits to true and a false result under AND to false. Otherwise this node is
			// dropped and the optimized NextCondition stands in for it.
			if (OperandA is SqlConstant && OperandB is SqlConstant)
			{
				var val1 = (OperandA as SqlConstant).Value;
				var val2 = (OperandB as SqlConstant).Value;
				switch (Operator)
				{
					case SqlRelationOperators.Equal:
						{
							var result = Equals(val1, val2);
							if (InvertMeaning)
							{
								result = !result;
							}
							if (NextCondition == null)
							{
								return new SqlConstant(result);
							}
							else
							{
								if (Connective == SqlLogicOperators.OR && result)
								{
									return new SqlConstant(true);
								}

								if (Connective == SqlLogicOperators.AND && !result)
								{
									return new SqlConstant(false);
								}

								return NextCondition.Optimize();


							}
						}
				}
			}

			return base.Optimize();
		}

		public static SqlCondition Equals(SqlStatement operand1, SqlStatement operand2)
		{
			return new SqlCondition(operand1, SqlRelationOperators.Equal, operand2, false);
		}

		/// <summary>
		/// The id is turned into a string constant with ToString, so the comparison is against its
		/// text form.
		/// </summary>
		public static SqlCondition Equals(SqlStatement operand, IUniqueIdentifier entityUid)
		{
			return Equals(operand, new SqlConstant(entityUid.ToString()));
		}

		/// <summary>
		/// Builds the two-part column tableAlias.fieldName before comparing.
		/// </summary>
		public static SqlCondition Equals(string tableAlias, string fieldName, IUniqueIdentifier entityUid)
		{
			SqlStatement operand = new SqlAliasableObject(new[] { tableAlias, fieldName });
			return Equals(operand, entityUid);
		}

		public static SqlCondition Equals(string tableAlias, string fieldName, SqlStatement value)
		{
			SqlStatement operand = new SqlAliasableObject(new[] { tableAlias, fieldName });
			return Equals(operand, value);
		}

		public static SqlCondition Equals(string fieldName, SqlStatement value)
		{
			SqlStatement operand = new SqlAliasableObject(fieldName);
			return Equals(operand, value);
		}
	}
}
