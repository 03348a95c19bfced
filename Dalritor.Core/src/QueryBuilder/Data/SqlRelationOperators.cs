/*
 * Lists the relation kinds a query condition can name, such as equality, ordering, text matching
 * and set membership.
 */
namespace Dalritor.Core.QueryBuilder.Data
{
	public enum SqlRelationOperators
	{
		Equal,
		GreaterThan,
		LessThan,
		GreaterThanOrEqual,
		LessThanOrEqual,
		StartsWith,
		Like,
		EndsWith,
		Contains,
		Before,
		After,
		In,
		Is,
		OktmoIncludes,
		NotRelationOperator
	} // enum SqlRelationOperators
} // namespace Dalritor.Core.QueryBuilder.Data
