namespace Dalritor.Core.QueryBuilder.Schema
{
	#region ENUM: IndexOrder

	/// <summary>
	/// Enum: Порядок сортировки по индексу
	/// </summary>
	public enum IndexOrders
	{
		/// <summary>
		/// ASC is the first member and therefore the default value of the enum.
		/// </summary>
		ASC,
		DESC
	} // enum IndexOrder

	#endregion ENUM: IndexOrder
} // namespace Dalritor.Core.QueryBuilder.Schema
