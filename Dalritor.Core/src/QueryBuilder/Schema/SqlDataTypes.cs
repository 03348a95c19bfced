using System;

namespace Dalritor.Core.QueryBuilder.Schema
{
	/// <summary>
	/// Типы поддерживаемых данных
	/// </summary>
	public enum SqlDataTypes
	{
		/// <summary>
		/// Boolean is the first member, so an unset SqlDataTypes field reads as Boolean.
		/// </summary>
		Boolean,
		Int16,
		Int32,
		Int64,
		Decimal,
		Date,
		DateTime,
		String,
		Bytes,
		Float,
		Uniqueidentifier,
		Table,
		Variant,
		Time
	} // enum SqlDataTypes
} // namespace Dalritor.Core.QueryBuilder.Schema
