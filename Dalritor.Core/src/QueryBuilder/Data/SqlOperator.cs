namespace Dalritor.Core.QueryBuilder.Data
{
	public enum SqlOperator
	{
		/// <summary>
		/// Member names such as Mutiply are referenced by writers, so renaming one breaks every
		/// caller that uses it.
		/// </summary>
		And, Or, Plus, Minus, Mutiply, Div, Mod
	} // enum SqlOperator
} // namespace Dalritor.Core.QueryBuilder.Data
