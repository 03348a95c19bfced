/*
 * Extension that wraps a string in an SqlIdentifier for fluent query building.
 */
namespace Dalritor.Core.QueryBuilder.Helpers 
{
	public static class SqlIdentifierExtensions 
	{
		public static Dalritor.Core.QueryBuilder.Data.SqlIdentifier ToSqlIdentifier(this string o)
		{
			return new Dalritor.Core.QueryBuilder.Data.SqlIdentifier(o);
		}
	}
}
