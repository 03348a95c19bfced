/*
 * Two-argument null fallback: the result is the first statement, or the second when the first is
 * NULL. Optimize drops the fallback when the first cannot be null.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    /// <summary>
    /// Выражение проверки на null
    /// </summary>
    public class SqlIsNullFunction : SqlBinaryFunction
    {
        #region Constructors

        public SqlIsNullFunction(SqlStatement first, SqlStatement second)
        {
            SqlObject = first;
            SecondObject = second;
        }

        #endregion

        #region Override methods

        public override string Write(ISqlWriter sqlWriter) => SurroundWithBrackets
            ? ("(" + sqlWriter.Write(this) + ")")
            : sqlWriter.Write(this);

        public override SqlStatement Optimize()
        {
            SqlObject = SqlObject.Optimize();
            SecondObject = SecondObject.Optimize();

            if (SqlObject.CanReturnNull())
            {
                // A constant that can be null holds null, so the result is always the second
                // statement.
                if (SqlObject is SqlConstant) return SecondObject;
                return base.Optimize();
            }
            return SqlObject;
        }

        public override bool CanReturnNull()
        {
            // The result can be null only through the second statement, which is used whenever the
            // first is NULL.
            return SecondObject.CanReturnNull();
        }

        #endregion

    }
}
