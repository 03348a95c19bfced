/*
 * Schema description of one table column. SqlColumnList keeps Table in step, and DateTimePrecision
 * starts at 7 unless set.
 */
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.QueryBuilder.Schema
{
	public class SqlColumn
	{
		public string Name { get; set; }
		public SqlTable Table { get; set; }
		public SqlDataTypes DataType { get; set; }
		public string SqlDataType { get; set; }
		public long Length { get; set; }
		public int Scale { get; set; }
		public int Precision { get; set; }
		public int DateTimePrecision { get; set; } = 7;
		public bool Nullable { get; set; }
		public object DefaultValue { get; set; }
	}
}
