/*
 * Wraps a column, table or other expression together with an optional alias. The constructors
 * choose the inner node from their arguments: one string gives an SqlIdentifier, several strings
 * give a multipart identifier, and a statement is kept as is. GetIdentifier and Equals both look
 * at the alias first and then at the last part of the name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
	public class SqlAliasableObject : SqlStatement, IEquatable<SqlAliasableObject>
	{
		public SqlStatement Actual { get; private set; }
		public string Alias { get; set; }

		public SqlAliasableObject()
		{
		}

		public SqlAliasableObject(string actualObject)
			: this()
		{
			Actual = new SqlIdentifier(actualObject);
		}

		/// <summary>
		/// With params, new SqlAliasableObject("t", "Id") becomes the two-part identifier t.Id,
		/// while a single string argument binds to the string constructor instead.
		/// </summary>
		public SqlAliasableObject(params string[] actualObject)
			: this()
		{
			Actual = new SqlMultipartIdentificatorSql(actualObject);
		}

		public SqlAliasableObject(string[] actualObject, string alias)
			: this(actualObject)
		{
			Alias = alias;
		}

		public SqlAliasableObject(SqlStatement actualObject)
			: this()
		{
			Actual = actualObject;
		}

		public SqlAliasableObject(SqlStatement actualObject, string alias)
			: this(actualObject)
		{
			Alias = alias;
		}

		/// <summary>
		/// Builds a longer multipart name from obj plus extra parts, and the alias of obj is not
		/// carried over. Union keeps only distinct parts, so extending a.b with b yields a.b, not
		/// a.b.b.
		/// </summary>
		public SqlAliasableObject(SqlAliasableObject obj, IEnumerable<string> extendedValues)
		{
			var mpi = obj.Actual as SqlMultipartIdentificatorSql;
			if(mpi != null)
			{
				Actual = new SqlMultipartIdentificatorSql(mpi.Ids.Union(extendedValues).ToArray());
				return;
			}

			var cs = obj.Actual as SqlCustomSql;
			if (cs != null)
			{
				Actual = new SqlMultipartIdentificatorSql(new[] { cs.SQL }.Union(extendedValues).ToArray());
				return;
			}
		}

		public SqlAliasableObject(SqlAliasableObject obj, string extension)
		{
			var mpi = obj.Actual as SqlMultipartIdentificatorSql;
			if (mpi != null)
			{
				Actual = new SqlMultipartIdentificatorSql(mpi.Ids.Union(new[] { extension }).ToArray());
				return;
			}

			var cs = obj.Actual as SqlCustomSql;
			if (cs != null)
			{
				Actual = new SqlMultipartIdentificatorSql(new[] { cs.SQL }.Union(new[] { extension }).ToArray());
				return;
			}
		}

		/// <summary>
		/// Returns the name the object is referred to by: the alias, or else the identifier text,
		/// or else the last part, so t.Id gives Id. Other inner nodes give null.
		/// </summary>
		public string GetIdentifier()
		{
			if (Alias != null)
			{
				return Alias;
			}

			var si = Actual as SqlIdentifier;
			if (si != null)
			{
				return si.SQL;
			}

			var msi = Actual as SqlMultipartIdentificatorSql;
			if(msi != null)
			{
				return msi.Ids.Last();
			}

			return null;
		}

		public override string Write(ISqlWriter sqlWriter)
		{
			if (!SurroundWithBrackets)
			{
				return sqlWriter.Write(this);
			}

			return "(" + sqlWriter.Write(this) + ")";
		}

		public override SqlStatement Optimize()
		{
			Actual = Actual.Optimize();
			return base.Optimize();
		}

		#region Implementation of IEquatable<SqlAliasableObject>

		public bool Equals(SqlAliasableObject other)
		{
			//Сравнение с заведомо неравными объектами
			if (other == null)
				return false;
			// The aliases must match first. Identifiers then compare by text and multipart names
			// by their last part only, so t1.Id equals t2.Id. Anything else falls back to
			// reference equality.
			if (Alias != other.Alias)
				return false;

			var si = Actual as SqlIdentifier;
			if (si != null)
			{
				var siOther = other.Actual as SqlIdentifier;
				if (siOther != null)
				{
					return si.SQL.Equals(siOther.SQL);
				}
			}

			var msi = Actual as SqlMultipartIdentificatorSql;
			if (msi != null)
			{
				var msiOther = other.Actual as SqlMultipartIdentificatorSql;
				if (msiOther != null)
				{
					return msi.Ids.Last().Equals(msiOther.Ids.Last());
				}
			}

			return base.Equals(other);
		}

		#endregion
	}
}
